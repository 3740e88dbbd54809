/*
 * Every call looks up the IDE message service again, so output goes to whatever service is
 * registered at that moment. The caption overloads prefix "caption: " and pass the text to the
 * single-string forms.
 */
using System;
using Eco.Ide;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Writes the designers' messages to the IDE's message tab (IMessageService); without an IDE they
	/// go to the trace listeners.
	/// </summary>
	public static class MessageHelper
	{
		private static IMessageService MessageService
		{
			get { return EcoIdeIntegration.GetService(typeof(IMessageService)) as IMessageService; }
		}

		public static void AddMessage(string message)
		{
			IMessageService service = MessageService;
			if (service != null)
				service.AddMessage(message);
			else
				System.Diagnostics.Trace.WriteLine(message);
		}

		public static void AddMessage(string caption, string message)
		{
			AddMessage(caption + ": " + message);
		}

		public static void AddErrorMessage(string message)
		{
			// Errors keep their error channel in both sinks: AddErrorMessage on the service,
			// TraceError without it.
			IMessageService service = MessageService;
			if (service != null)
				service.AddErrorMessage(message);
			else
				System.Diagnostics.Trace.TraceError(message);
		}

		public static void AddErrorMessage(string caption, string message)
		{
			AddErrorMessage(caption + ": " + message);
		}

		public static void AddErrorMessage(string caption, Exception exception)
		{
			string message = exception.Message;
			// Only one inner level is added, e.g. "Load failed" with inner "File missing" gives
			// "caption: Load failed (File missing)".
			if (exception.InnerException != null)
				message = message + " (" + exception.InnerException.Message + ")";
			AddErrorMessage(caption, message);
		}
	}
}
