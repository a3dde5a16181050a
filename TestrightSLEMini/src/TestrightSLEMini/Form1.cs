/*
 * Form event handlers: the button closes the form, loading sets the text field, and Enter in it
 * acts as Tab.
 */
using global::rightSLElib;
using global::System;
using global::System.Windows.Forms;

namespace TestrightSLEMini
{
	public  partial class Form1 : global::System.Windows.Forms.Form
	{
		
		// Methods
		private void button1_Click(object sender, EventArgs e)
		{
			string s;
			s = RightSLE1.Value.ToString();
			Close();
		}
		
		private void Form1_Load(object sender, EventArgs e)
		{
			CText.Value = "Robin";
		}
		
		private void cText_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				// Moves focus to the next control in tab order.
				SendKeys.Send("{TAB}");
			}
		}
	}
}
