using global::System;
using global::System.Windows.Forms;

namespace TestrightSLEMini.Exe
{
	/// <summary>
	/// The Start function is called at the start of the application.
	/// </summary>
	public static partial class Functions
	{
		
		// Methods
		[STAThread]
		public static int Main()
		{
			return Start();
		}
		
		[STAThread]
		public static int Start()
		{
			try
			{
				// Runtime init must finish before any form or library code runs.
				Module1.xsharp_init();
				
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new Form1());
				return 0;
			}
			finally
			{
				// Runs even when the form throws, so exit procedures and finalizers always run.
				Module1.xsharp_exit();
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
		}
	}
}
