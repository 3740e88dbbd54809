using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using Eco.Handles;
using Eco.Support;

namespace Eco.Web.AspProviders
{
	/// <summary>
	/// What the Eco providers share: their settings from the provider entry in web.config
	/// (applicationName, writeExceptionsToEventLog, ecoSpaceTypeName), the EcoSpace they keep their
	/// objects in, created from ecoSpaceTypeName on first use and kept for the provider's life, and
	/// the handling of exceptions (logged and hidden, or passed on).
	/// </summary>
	public class EcoProviderSupport
	{
		const string ExceptionMessage = "An exception occurred. Please check the Event Log.";

		private readonly string providerName;
		private readonly string ecoSpaceTypeName;
		private EcoSpace ecoSpace;

		public EcoProviderSupport(NameValueCollection config, string providerName)
		{
			this.providerName = providerName;
			// "/" as the shared login methods of ASP_User use it
			ApplicationName = GetConfigValue(config["applicationName"], "/");
			WriteExceptionsToEventLog = Convert.ToBoolean(GetConfigValue(config["writeExceptionsToEventLog"], "false"));
			ecoSpaceTypeName = config["ecoSpaceTypeName"];
		}

		/// <summary>
		/// The configured value, or defaultValue when the entry has none.
		/// </summary>
		public static string GetConfigValue(string configValue, string defaultValue)
		{
			return string.IsNullOrEmpty(configValue) ? defaultValue : configValue;
		}

		public string ApplicationName { get; set; }

		public bool WriteExceptionsToEventLog { get; set; }

		public EcoSpace EcoSpace
		{
			get
			{
				if (ecoSpace == null)
				{
					Type t = string.IsNullOrEmpty(ecoSpaceTypeName) ? null : TypeSupport.ResolveType(ecoSpaceTypeName, (ISite)null, typeof(EcoSpace));
					if (t == null)
						throw new System.Configuration.Provider.ProviderException(string.Format("{0}: ecoSpaceTypeName '{1}' does not name an EcoSpace type", providerName, ecoSpaceTypeName));
					EcoSpace es = (EcoSpace)Activator.CreateInstance(t);
					es.Active = true;
					ecoSpace = es;
				}
				return ecoSpace;
			}
		}

		public void WriteToEventLog(Exception e, string action)
		{
			Trace.TraceError("{0}: an exception occurred communicating with the data source.\nAction: {1}\nException: {2}", providerName, action, e);
		}

		/// <summary>
		/// With writeExceptionsToEventLog the exception is logged and a general ProviderException
		/// thrown in its place; otherwise it is thrown on.
		/// </summary>
		public void LogOrThrow(Exception e, string operation)
		{
			if (WriteExceptionsToEventLog)
			{
				WriteToEventLog(e, operation);
				throw new System.Configuration.Provider.ProviderException(ExceptionMessage);
			}
			throw e;
		}
	}
}
