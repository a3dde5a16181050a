/*
 * Empty init and exit hooks that the runtime setup and teardown call.
 */
using global::System;

namespace TestrightSLEMini.Exe
{
	public static partial class Functions
	{
		
		// Methods
		internal static void InitProcedures()
		{
		}
		
		internal static void ExitProcedures()
		{
		}
	}
}
