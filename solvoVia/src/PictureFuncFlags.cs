/*
 * Holds eleven Boolean flags in a public array, all false at first.
 */
using System;
using System.Windows.Forms;
using System.Runtime;
using XSharp;
namespace solvoVia {
	public class PictureFuncFlags {
		public Boolean[] funcArray;
		public PictureFuncFlags() {
			this.funcArray = new Boolean[11];
		}
	}
}
