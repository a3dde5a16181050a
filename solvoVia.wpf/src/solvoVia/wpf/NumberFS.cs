namespace solvoVia.wpf {
    // NumberFS is a Numeric Float Format Spec
    //
    public class NumberFS : PictureSpec {
        /// <summary>
        /// Twelve places, two decimals, with a grouped picture.
        /// </summary>
        public NumberFS() : base("N", 12, 2) {
            Name = "NumberFS";
            Picture = "9,999,999.99";
        }
    }
}
