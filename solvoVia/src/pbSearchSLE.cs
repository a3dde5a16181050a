/*
 * A SearchSLE with a button that shows the rsle_MAGNIFUP image.
 */
using System.Resources;
using System.Windows.Forms;

namespace solvoVia {
	public class pbSearchSLE : SearchSLE {
		public pbSearchSLE() : base() {
			base.AssignImage("rsle_MAGNIFUP");
		}
	}
}
