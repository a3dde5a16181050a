/*
 * An InlineCalcSLE with a button that shows the rsle_CALCUP image.
 */
using System.Resources;
using System.Windows.Forms;

namespace solvoVia {
	public class pbInlineCalcSLE : InlineCalcSLE { 
		public pbInlineCalcSLE() : base() {
			base.AssignImage("rsle_CALCUP");
		}
	}
}
