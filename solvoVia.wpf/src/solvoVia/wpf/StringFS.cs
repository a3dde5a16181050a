namespace solvoVia.wpf {
    // StringFS is a Text Format Spec
    //
    public class StringFS : PictureSpec {
        /// <summary>
        /// Text spec; nLength must be above zero.
        /// </summary>
        public StringFS(int nLength) : base("C", nLength) {
            Name = "StringFS";
        }
    }
}
