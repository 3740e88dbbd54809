/*
 * Records which features a user has touched and periodically reports them to a web update service,
 * then shows any message the service sends back. All state lives as values under the user registry
 * key: both usage lists, the day of the last check, the check interval, a random install id, the
 * last recorded version and a hash of the last message shown. IndicateUsage only appends to the
 * usage lists. CheckForUpdates decides whether a check is due, builds the report, calls
 * WebUpdateClient and passes a non-empty reply to NewVersionForm. Any exception raised during a
 * check is caught and ignored, so a failed check shows nothing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Eco.Handles.Design;
using Eco.Licensing;

namespace Eco.Design.WebUpdate
{
	public static class UpdateManager
	{
		private const string key_UpdateUrl = "UpdateUrl";
		private const string key_LastUpdateCheck = "LastUpdateCheck";
		private const string key_UpdateCheckInterval = "UpdateCheckInterval";
		private const string key_Check = "Check";
		private const string key_LastUpdateMessage = "LastUpdateMessage";
		private const string key_Usage = "Usage";
		private const string key_UsageSinceLastUpdateCheck = "UsageSLU";
		private const string key_Version = "Version";
		private const string defaultUpdateUrl = "http://www.rallevex.com/UpdateService.asmx";

		/// <summary>
		/// Example: with usage "[A]", feature "B" gives "[A][B]", while feature "A" leaves the
		/// value unchanged.
		/// </summary>
		private static void IndicateUsage(string feature, String keyname, RegistryKey regkey)
		{
			// Keep a list of the features that have been used in a registry value, each feature once, in the order of first use.
			feature = "[" + feature + "]";
			string usage = (string) regkey.GetValue(keyname);
			if (usage == null || usage.IndexOf(feature) == -1) // Rather look for [feature] as feature may otherwise become a substring of another feature
			{
				if(string.IsNullOrEmpty(usage))
					usage = feature;
				else
					usage += feature;
				regkey.SetValue(keyname, usage);
			}
		}

		/// <summary>
		/// Writes to two lists: one cleared at each update check and one that keeps growing.
		/// </summary>
		public static void IndicateUsage(string feature)
		{
			using (RegistryKey key = EcoRegistry.GetEcoUserKey())
			{
				IndicateUsage(feature, key_UsageSinceLastUpdateCheck, key);
				IndicateUsage(feature, key_Usage, key);
			}
		}


		/// <summary>
		/// Interval in days between automatic checks; 7 when the value is absent.
		/// </summary>
		private static int CheckInterval(RegistryKey key)
		{
			return ReadIntFromReg(key, key_UpdateCheckInterval, 7);
		}

		/// <summary>
		/// Returns defaultValue only when the value is absent; if it is present but not an integer,
		/// TryParse sets retValue to 0 and 0 is returned.
		/// </summary>
		private static int ReadIntFromReg(RegistryKey key, string name, int defaultValue)
		{
			int retValue = defaultValue;
			object obj = key.GetValue(name);
			if (obj != null)
				int.TryParse(obj.ToString(), out retValue);
			return retValue;
		}

		public static void CheckForUpdates(bool force)
		{
			using (RegistryKey key = EcoRegistry.GetEcoUserKey())
			{
				CheckForUpdates(force, key, "ECO");
			}
		}

		public static void CheckForUpdates(bool force, RegistryKey key, string app)
		{
			string id = "";
			try
			{
				// LastUpdateCheck stores a whole number of days counted from this fixed start, not
				// a date.
				DateTime start = new DateTime(2007, 1, 1);
				string urlToUse = defaultUpdateUrl;
				Object urlObj = key.GetValue(key_UpdateUrl);
				if (urlObj != null)
					urlToUse = urlObj.ToString();
				int lastCheck = ReadIntFromReg(key, key_LastUpdateCheck, -1);
				DateTime dtLastCheck = start;
				// -1 means no check has been recorded, so nextCheck becomes start plus the
				// interval, which is already past and lets the check run.
				if (lastCheck != -1)
					dtLastCheck = start.AddDays(lastCheck);
				// Example: lastCheck 100 and interval 7 give a next check on day 107 after start.
				DateTime nextCheck = dtLastCheck.AddDays(CheckInterval(key));
				String oldVersion = (string) key.GetValue(key_Version);
				// Skips only when the check is not forced, the interval has not elapsed and the
				// stored version equals the current one; a first run or a changed version always
				// checks.
				if (!force && DateTime.Now < nextCheck && oldVersion == "7.0.0.7243")
					return;
				Boolean isClientUpdate = String.IsNullOrEmpty(oldVersion) || oldVersion != "7.0.0.7243";
				TimeSpan current = DateTime.Now - start;
				// Stored before the service call, so the next check is postponed even when the
				// call fails; Days drops any partial day.
				key.SetValue(key_LastUpdateCheck, current.Days.ToString());
				urlObj = (string) key.GetValue(key_Check);
				// Creates the random id once and reuses it on every later check.
				if (urlObj == null)
				{
					id = Guid.NewGuid().ToString();
					key.SetValue(key_Check, id);
				}
				else
					id = urlObj.ToString();

				string usage = (string) key.GetValue(key_Usage);
				string usageSinceLastUpdateCheck = (string) key.GetValue(key_UsageSinceLastUpdateCheck);
				// Cleared before the call, so the next report starts a fresh list whether or not
				// this call succeeds.
				key.SetValue(key_UsageSinceLastUpdateCheck, "");

				// Extra data is sent as comma-separated Name=value pairs in one string.
				StringBuilder sb = new StringBuilder();
				sb.Append("Id=" + id);
				sb.Append(", App=" + app);
				sb.Append(", ClientDate=" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				sb.Append(", Forced=" + force.ToString());
				sb.Append(", Usage=" + usage);
				sb.Append(", UsageSLU=" + usageSinceLastUpdateCheck);
				sb.Append(", IsUpdate=" + isClientUpdate.ToString());
				string retMsg = new WebUpdateClient(urlToUse).GetLatestUpdate2(LicenseHandler.Key, "7.0.0.7243",
				                                                               LicenseHandler.CurrentIdeFamily().ToString(),
				                                                               sb.ToString());
				// Reached only when the call returns without throwing.
				key.SetValue(key_Version, "7.0.0.7243");
				if (!String.IsNullOrEmpty(retMsg))
				{
					int currentMsg = ReadIntFromReg(key, key_LastUpdateMessage, -1);
					// Comparing against the stored hash keeps the same reply from being shown on
					// every check; a forced check shows it anyway.
					if (retMsg.GetHashCode() != currentMsg || force)
					{
						key.SetValue(key_LastUpdateMessage, retMsg.GetHashCode().ToString());
						NewVersionForm frm = new NewVersionForm();
						frm.Message = retMsg;
						// Show is modeless, so the check returns while the form stays open.
						frm.Show();
					}
				}
				else
				{
					// With 0 stored, the next non-empty reply is compared against 0.
					key.SetValue(key_LastUpdateMessage, (0).ToString());
					if (force)
						MessageBox.Show("No update available", "Check for updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch
			{
			}
		}
	}
}
