/*
 * Holds a public array of eleven boolean flags, each false after construction.
 */
using System;


namespace solvoVia.wpf
{
    public class PictureFuncFlags


    {


        public Boolean[] funcArray;

        public PictureFuncFlags()
        {

            funcArray = new Boolean[11];

        }



    }


}
