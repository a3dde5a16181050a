using System;
using XSharp;

namespace solvoVia
{
	/// <summary>
	/// <para>The SLEButton class is a picture button. </para>
	/// <para>It is joined to an SLE and, when clicked, asks that SLE to handle its button unless the SLE is read-only. </para>
	/// </summary>
	public class SLEButton : System.Windows.Forms.Button
	{
		protected rightSLE oJoinedSLE;
		protected uint nMessage;

		public uint Message
		{
			get
			{
				return this.nMessage;
			}

			set
			{
				UInt32 xMessage = value;
				this.nMessage = xMessage;
			}
		}
		public SLEButton() : base()
		{
			return;
		}
		public SLEButton(rightSLE oSLE)
		{
			this.oJoinedSLE = oSLE;
			// 515 is the default Message value, and it can be changed through Message. The
			// parameterless constructor attaches no Click handler.
			this.nMessage = 515;
			this.Click += new System.EventHandler(this.SLEButtonClick) ;
		}
		public void SLEButtonClick(object o, System.EventArgs e)
		{
			if (this.oJoinedSLE != null)
			{
				// A read-only SLE ignores the button.
				if (! this.oJoinedSLE.ReadOnly)
				{
					this.oJoinedSLE.HandleButton();
				}
			}
		}
	}

}
