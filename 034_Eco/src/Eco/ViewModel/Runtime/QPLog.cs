using System;
using System.Diagnostics;
using System.Text;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// Trace log of the view model query plans: indented lines up to the level set in Level, and
	/// stop watches that log their elapsed time.
	/// </summary>
	public static class QPLog
	{
		[ThreadStatic]
		private static int _indent;

		/// <summary>Lines with a level above this are dropped; -1 logs nothing.</summary>
		public static int Level { get; set; } = -1;

		public static event Action<string> OnLog;

		public static void Log(string text, int level)
		{
			if (level > Level)
				return;
			string line = new string(' ', Math.Max(0, _indent) * 2) + text;
			Trace.WriteLine(line, "QueryPlan");
			OnLog?.Invoke(line);
		}

		public static void Log(string text, int level, Stopwatch sw)
		{
			Log(text + " (" + (sw == null ? 0 : sw.ElapsedMilliseconds) + " ms)", level);
		}

		public static void Indent(int level)
		{
			if (level <= Level)
				_indent++;
		}

		public static void Unindent(int level)
		{
			if (level <= Level)
				_indent--;
		}

		public static Stopwatch LogStopWatchStart(string text, int level)
		{
			if (!string.IsNullOrEmpty(text))
				Log(text, level);
			return Stopwatch.StartNew();
		}

		public static void LogStopWatchStop(string text, int level, Stopwatch sw)
		{
			if (sw == null)
				return;
			sw.Stop();
			Log(text, level, sw);
		}
	}
}
