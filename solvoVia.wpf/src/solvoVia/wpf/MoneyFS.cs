namespace solvoVia.wpf {
    // MoneyFS is a Monetary Format Spec
    //
    public class MoneyFS : PictureSpec {
        /// <summary>
        /// nLength must be above zero; nDec may be zero.
        /// </summary>
        public MoneyFS(int nLength, int nDec) : base("N", nLength, nDec) {
            Name = "MoneyFS";
        }
    }
}
