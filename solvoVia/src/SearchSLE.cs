/*
 * Runs a search that the form itself supplies. The button or a left double-click calls the method
 * named by SearchMethod, "sleSearch" by default, on the form that holds the field, passing the
 * field and its text.
 */
using System;
using System.Windows.Forms;
using XSharp;
using XSharp.RT;

namespace solvoVia {
	public class SearchSLE : rightSLE {
		protected string cMethodToCall;
		public string SearchMethod {
			set {
				if (value == null){
					cMethodToCall = "sleSearch";
				} else {
					cMethodToCall = value;
				}
			}
		}
		public SearchSLE() : base() {
			cMethodToCall = "sleSearch";
			this.MouseDoubleClick += HandleMouseDoubleClick;
		}
		public override void HandleButton() {
			this.showSearchDialog();
		}
		public void HandleMouseDoubleClick(System.Object o, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				this.HandleButton();
			}
		}
		public void showSearchDialog() {
			try {
				// Reading Owner sets oOwner to the containing form, so the call below goes to the
				// same form; a missing method does nothing, and any exception is shown in a
				// message box.
				if (rightSLElib.Functions.CheckMethod(this.Owner, cMethodToCall)) {
					object[] xParms = {this, this.Text};
					rightSLElib.Functions.RunDynamicMethod(this.oOwner, cMethodToCall, xParms);
				}
			} catch (Exception e) {
				System.Windows.Forms.MessageBox.Show(e.Message);
			}
		}
	}
}
