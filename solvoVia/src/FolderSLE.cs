using System;
using System.Windows.Forms;
using XSharp;
using XSharp.RT;
using VO = XSharp.RT.Functions;
namespace solvoVia {
	public class FolderSLE : rightSLE {
		protected string sInitdir;
		protected string sTitle;
		public string InitialDirectory {
			set { sInitdir = value; }
		}
		public string Title {
			set { sTitle = value; }
		}
		public FolderSLE() : base() {
			// A left double-click opens the same dialog as the side button.
			this.MouseDoubleClick += HandleMouseDoubleClick;
		}
		public override void HandleButton() {
			this.showFolderDialog();
		}
		public void HandleMouseDoubleClick(System.Object o, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				this.HandleButton();
			}
		}
		/// <summary>
		/// Seeds the dialog with the current text, or with InitialDirectory while the text is empty,
		/// as FileSLE does, and with the title when it is non-empty. The text changes only on OK,
		/// and focus always returns to this field.
		/// </summary>
		public virtual void showFolderDialog() {
			FolderBrowserDialog oFolderDlg = new FolderBrowserDialog();
			if (this.Text.Length > 0) {
				oFolderDlg.SelectedPath = this.Text;
			} else if (!VO.Empty(sInitdir)) {
				oFolderDlg.SelectedPath = sInitdir;
			}
			if (!VO.Empty(sTitle)) {
				oFolderDlg.Description = sTitle;
			}
			if (oFolderDlg.ShowDialog() == DialogResult.OK) {
				this.Text = oFolderDlg.SelectedPath;
			}
			oFolderDlg.Dispose();
			this.Focus();
		}
	}
}
