/*
 * Caption texts are kept in public static fields, so code can reassign them, for example to
 * translate them.
 */
namespace solvoVia
{
	public static class rightSLEStrings
	{
		public static string Today = "Today";
		public static string Cut = "Cut";
		public static string Copy = "Copy";
		public static string Paste = "Paste";
		public static string Undo = "Undo";
		public static string Calendar = "Calendar";
		public static string Calculator = "Calculator";
	}
}
