using System;
using System.Diagnostics;

namespace AppCompleteGenericCommon {
	/// <summary>
	/// The central log of the server side and of hosts without a UI: each entry is a time-stamped
	/// trace line (a host routes the trace listeners where it wants the log).
	/// </summary>
	public static class Common {
		public static void CentralLogging(string message) {
			Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message);
		}

		public static void CentralLogging(Exception e) {
			CentralLogging(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}
	}
}
