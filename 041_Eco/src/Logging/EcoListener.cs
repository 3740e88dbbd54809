/*
 * Forwards categorised trace output from System.Diagnostics.Trace to handlers of OnTraceLog, and
 * passes on only categories that EcoTraceCategories.IsEcoCategory accepts. The first
 * StartListening adds one shared listener to Trace.Listeners. It is removed once StopListening
 * calls bring the count back to zero. Forwarded text is indented for the current trace level and
 * wrapped in a TraceEventArgs.
 */
using System.Diagnostics;
using System;

namespace Eco.Logging
{
	public class TraceEventArgs
	{
		private string m_Message;
		private string m_Category;

		public TraceEventArgs(string message, string category)
		{
			m_Message = message;
			m_Category = category;
		}

		public string Message
		{
			get { return m_Message; }
		}

		public string Category
		{
			get { return m_Category; }
		}

		/// <summary>
		/// Yields category, separator, then message, e.g. "Eco.Sql| select".
		/// </summary>
		override public string ToString()
		{
			return
				Category
				+ c_Separator
				+ Message;
		}

		private static string c_Separator = "| ";

	}

	public class EcoListener : TraceListener
	{
		public static readonly EcoListener Singleton = new EcoListener();
		
		/// <summary>
		/// Counts StartListening calls not yet matched by StopListening; the listener stays
		/// registered while this is above zero.
		/// </summary>
		private static int c_ListenerCount = 0;

		bool m_Closed = false;

		protected EcoListener() { }

		public static void StartListening()
		{
			if (!EcoListenerPresent())
				Trace.Listeners.Add(Singleton);
			c_ListenerCount++;
		}

		private static bool EcoListenerPresent()
		{
			return Trace.Listeners.IndexOf(Singleton) > -1;
		}

		public static void StopListening()
		{
			c_ListenerCount--;

			if (c_ListenerCount == 0 && EcoListenerPresent())
				Trace.Listeners.Remove(Singleton);

			// An extra StopListening leaves the count at -1, so it is reset to zero here.
			if (c_ListenerCount < 0)
				c_ListenerCount = 0;
		}

		public static void StopAllListening()
		{
			// Forces the next StopListening to reach zero and unregister, however many starts came
			// before.
			c_ListenerCount = 1;
			StopListening();
		}

		public static void RemoveDefaultListener()
		{
			int tracelistenerindex = -1;
			foreach (TraceListener r in Trace.Listeners)
			{
				if (r.GetType() == typeof(DefaultTraceListener))
					tracelistenerindex = Trace.Listeners.IndexOf(r);
			}
			if (tracelistenerindex != -1)
				Trace.Listeners.RemoveAt(tracelistenerindex);
		}

		public event TraceLogHandler OnTraceLog = null;

		protected void DoTraceMessage(string message, string category)
		{
			if (OnTraceLog != null)
			{
				// IndentLevel 2 with IndentSize 4 puts eight spaces before the message.
				OnTraceLog(this, new TraceEventArgs(new string(' ', Trace.IndentLevel * Trace.IndentSize) + message, category));
			}
		}

		override public void Write(string message, string category)
		{
			if (m_Closed)
				return;

			// Other categories are dropped, as are uncategorised writes, whose overloads below are
			// empty.
			if (EcoTraceCategories.IsEcoCategory(category))
				DoTraceMessage(message, category);
		}

		override public void Write(object o, string category)
		{
			if (o == null)
				return;

			Write(o.ToString(), category);
		}

		override public void Write(string message)
		{
		}
		override public void Write(object o)
		{
		}

		override public void WriteLine(string message, string category)
		{
			string sep = Environment.NewLine;
			Write(message + sep, category);
		}

		override public void WriteLine(object o, string category)
		{
			if (o == null)
				return;

			WriteLine(o.ToString(), category);
		}

		override public void WriteLine(string message)
		{
		}
		override public void WriteLine(object o)
		{
		}

		override public void Close()
		{
			m_Closed = true;
		}

		public virtual void Open()
		{
			m_Closed = false;
		}

		public override void Flush()
		{
		}
	}
}
