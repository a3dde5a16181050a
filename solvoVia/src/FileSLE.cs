using XSharp;
using System.Windows.Forms;

namespace solvoVia
{
	/// <summary>
	/// The FileSLE class.
	/// </summary>
	public class FileSLE : rightSLE
	{
	protected string cFilter;   // filter
	protected FileType nDialogType = FileType.OpenDialog;
	public string sInitdir;   // initial directory
	public string sTitle;   // dialog title
	/// <summary>
	/// Gets or sets the DialogType property.
	/// </summary>
	public FileType DialogType
	{
		get
		{
			return nDialogType;
		}
		set
		{
			nDialogType = value;
		}
	}
	/// <summary>
	/// Sets the Filter property.
	/// </summary>
	public string Filter
	{
		set
		{
			cFilter = value;
		}
	}
	/// <summary>
	/// Sets the InitialDirectory property.
	/// </summary>
	public string InitialDirectory
	{
		set
		{
			sInitdir = value;
		}
	}
	/// <summary>
	/// Sets the Title property.
	/// </summary>
	public string Title
	{
		set
		{
			sTitle = value;
		}
	}
	/// <summary>
	/// The FileSLE constructor.
	/// </summary>
	public FileSLE() : base()
	{
		this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(HandleMouseDoubleClick);
	}
	/// <summary>
	/// The FileSLE.HandleButton method.
	/// </summary>
	//---------------------- CLASS-Method HandleButton -----------
	public override void HandleButton()
	{
		showFileDialog();
	}
	/// <summary>
	/// The FileSLE.HandleMouseDoubleClick method.
	/// </summary>
	/// <param name="o">The o parameter.</param>
	/// <param name="e">The e parameter.</param>
	//---------------------- CLASS-Method HandleMouseDoubleClick -
	public void HandleMouseDoubleClick(object o, System.Windows.Forms.MouseEventArgs e)
	{
		if (e.Button == System.Windows.Forms.MouseButtons.Left)
		{
			HandleButton();
		}
	}

	/// <summary>
	/// The FileSLE.showFileDialog method.
	/// </summary>
	//---------------------- CLASS-Method showFileDialog ---------
	public virtual void showFileDialog()
	{
		// Auto behaves as an open dialog. Any other type gets a save dialog.
		if (nDialogType == FileType.OpenDialog || nDialogType == FileType.Auto)
		{
			System.Windows.Forms.OpenFileDialog oDialog = new System.Windows.Forms.OpenFileDialog();
			if (cFilter != null)
			{
				oDialog.Filter = cFilter;
				oDialog.FilterIndex = 1;
			}
			else
			{
				oDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				// Without a filter, the dialog opens on the "All files" entry, which is
				// FilterIndex 2 and 1-based.
				oDialog.FilterIndex = 2;
			}
			// The initial directory is applied only while the box is empty. Otherwise the dialog
			// is left to choose its own start folder.
			if (!XSharp.RT.Functions.Empty(sInitdir) && XSharp.RT.Functions.Empty(Text))
			{
				oDialog.InitialDirectory = sInitdir;
			}
			if (!XSharp.RT.Functions.Empty(sTitle))
			{
				oDialog.Title = sTitle;
			}
			if (oDialog.ShowDialog() == DialogResult.OK)
			{
				Text = oDialog.FileName;
			}
			oDialog.Dispose();
			// Focus returns to the box whether or not a file was picked.
			this.Focus();
		}
		else
		{
			System.Windows.Forms.SaveFileDialog oDialog = new System.Windows.Forms.SaveFileDialog();
			if (cFilter != null)
			{
				oDialog.Filter = cFilter;
				oDialog.FilterIndex = 1;
			}
			else
			{
				oDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				oDialog.FilterIndex = 2;
			}
			if (!XSharp.RT.Functions.Empty(sInitdir) && XSharp.RT.Functions.Empty(Text))
			{
				oDialog.InitialDirectory = sInitdir;
			}
			if (!XSharp.RT.Functions.Empty(sTitle))
			{
				oDialog.Title = sTitle;
			}
			if (oDialog.ShowDialog() == DialogResult.OK)
			{
				Text = oDialog.FileName;
			}
			oDialog.Dispose();
			this.Focus();
		}
	}
	}
	/// <summary>
	/// The pbFileSLE class.
	/// </summary>
	public class pbFileSLE : FileSLE
	{
	/// <summary>
	/// The pbFileSLE constructor.
	/// </summary>
	public pbFileSLE() : base()
	{
		AssignImage("rsle_FOLDUP");
	}
	}

}
