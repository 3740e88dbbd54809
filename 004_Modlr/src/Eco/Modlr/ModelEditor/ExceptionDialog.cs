using System;
using System.Windows.Forms;

namespace Eco.Modlr.ModelEditor
{
	/// <summary>
	/// Shows an exception to the user: its message, and the full text (inner exceptions and stack)
	/// below it, so it can be copied into a report.
	/// </summary>
	public static class ExceptionDialog
	{
		public static void Show(Exception e)
		{
			Show("", e);
		}

		public static void Show(string prefix, Exception e)
		{
			if (e == null)
				return;
			MessageBox.Show(prefix + e.Message + "\r\n\r\n" + e, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
