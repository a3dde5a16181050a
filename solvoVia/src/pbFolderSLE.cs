/*
 * A FolderSLE with a button that shows the rsle_FOLDUP image.
 */
using System.Resources;
using System.Windows.Forms;

namespace solvoVia {
	public class pbFolderSLE : FolderSLE {
		public pbFolderSLE() : base() {
			base.AssignImage("rsle_FOLDUP");
		}
	}
}
