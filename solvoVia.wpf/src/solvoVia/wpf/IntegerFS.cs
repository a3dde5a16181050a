namespace solvoVia.wpf {
    // IntegerFS is a Numeric Integer Format Spec
    //
    public class IntegerFS : PictureSpec {
        /// <summary>
        /// Ten-place integer with an eight-digit grouped picture.
        /// </summary>
        public IntegerFS() : base("N", 10, 0) {
            Name = "IntegerFS";
            Picture = "99,999,999";
        }
    }
}
