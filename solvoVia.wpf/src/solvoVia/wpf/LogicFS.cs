namespace solvoVia.wpf {
    // LogicFS is a Logic Format Spec
    //
    public class LogicFS : PictureSpec {
        /// <summary>
        /// Logic spec with a length of one character.
        /// </summary>
        public LogicFS() : base("L", 1) {
            Name = "LogicFS";
        }
    }
}
