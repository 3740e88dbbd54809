using System;
using System.Windows.Forms;
using Eco.Handles;

namespace Eco.Windows.Forms
{
	/// <summary>
	/// Steps the DisplayQueue when the WinForms message loop of the thread that set Active is idle,
	/// as WPFDequeuer does on the WPF dispatcher.
	/// </summary>
	public static class WinFormDequeuer
	{
		private static bool c_Active;

		public static bool Active
		{
			get { return c_Active; }
			set
			{
				if (value == c_Active)
					return;
				c_Active = value;
				if (value)
					Application.Idle += OnIdle;
				else
					Application.Idle -= OnIdle;
			}
		}

		private static void OnIdle(object sender, EventArgs e)
		{
			DisplayQueue.StepCurrentThreadCursor();
		}
	}
}
