using System;
using System.Windows.Threading;
using Modlr.Logic;

/// <summary>
/// ModlrLogic's cloud members: the cloud connection window, the NorviRenServer it names, and the
/// dispatcher pump kept running while a WinForms window is modal inside Visual Studio.
/// </summary>
public static partial class ModlrLogicUI
{
	private static int _displayQueueTimerUsers;
	private static System.Windows.Forms.Timer _displayQueueTimer;

	extension(ModlrLogic)
	{
		/// <summary>Shows the cloud connection window (modal).</summary>
		public static void DoCloudForm()
		{
			using (var f = new CloudForm())
			{
				CloudForm.OpenForm = f;
				ModlrLogic.DisplayQueueTimerBecauseOfVSIssues(true);
				try
				{
					f.ShowDialog();
				}
				finally
				{
					ModlrLogic.DisplayQueueTimerBecauseOfVSIssues(false);
					CloudForm.OpenForm = null;
				}
			}
		}

		/// <summary>The url of the NorviRenServer set in the cloud connection window ("" when none).</summary>
		public static string GetBorPredServer()
		{
			return ModlrSettings.GetSetting(CloudForm.ServerSetting);
		}

		/// <summary>Sets the cloud connection's server, user and password (a local or Azure server picked elsewhere).</summary>
		public static void UpdateCloudFormServer(string url, string user, string pwd)
		{
			CloudForm.Store(url, user, pwd);
			CloudForm.OpenForm?.SetValues(url, user, pwd);
		}

		/// <summary>
		/// While on (calls nest), a WinForms timer lets the WPF dispatcher run its queue, which a
		/// modal WinForms window in Visual Studio otherwise holds up.
		/// </summary>
		public static void DisplayQueueTimerBecauseOfVSIssues(bool on)
		{
			_displayQueueTimerUsers = Math.Max(0, _displayQueueTimerUsers + (on ? 1 : -1));
			if (_displayQueueTimer == null)
			{
				_displayQueueTimer = new System.Windows.Forms.Timer { Interval = 50 };
				_displayQueueTimer.Tick += (s, e) => Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
			}
			_displayQueueTimer.Enabled = _displayQueueTimerUsers > 0;
		}
	}
}
