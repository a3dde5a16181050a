using System;

namespace solvoVia.wpf {

    // DateFS is a DateTime Format Spec
    //
    public class DateFS : PictureSpec {
        /// <summary>
        /// Date spec; the length and picture stay unset.
        /// </summary>
        public DateFS() : base("D") {
            Name = "DateFS";
        }
    }
}
