using System;
using System.Diagnostics;
using System.IO;
using Eco.ModelLayer;
using NorviRen.NorviRenServer;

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

		public static void CentralLogging(string message, Exception e) {
			CentralLogging(message + " " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		/// <summary>Set when the host shuts down: from then on no EcoSpace is lent out.</summary>
		public static bool ShutDownAndKillEverything { get; set; }

		/// <summary>The NorviRen server the admin EcoSpace talks to, ending in '/'; the host sets it.</summary>
		public static string NorviRenServerUrl { get; set; } = "http://127.0.0.1:5080/";

		public static string GetNorviRenServerUrl() {
			return NorviRenServerUrl;
		}

		/// <summary>The folder for the assemblies a prototype run writes and the model files it keeps.</summary>
		public static string DirectoryForTempAss() {
			return Path.Combine(Path.GetTempPath(), "NorviRenTempAss");
		}

		/// <summary>Where the model's compiled code is looked for before a slot has its own assets folder.</summary>
		public static string GetBestGuessColdStartCodeDress() {
			return DirectoryForTempAss();
		}

		/// <summary>The slot's name as the type system caches and the admin model's applications know it ("A0").</summary>
		public static string GetDBIdentityString(DatabaseIdentity databaseIdentity) {
			return databaseIdentity.ToString();
		}

		public static DatabaseIdentity GetDatabaseIdFromString(string databaseIdentity) {
			return (DatabaseIdentity)Enum.Parse(typeof(DatabaseIdentity), databaseIdentity);
		}

		/// <summary>The folder of EcoDatatypes.xml: the host's install folder (ModlrLogic.InstallDataTypesPath), else the Config folder beside this assembly.</summary>
		public static string DataTypesPath { get; set; } = Path.Combine(Path.GetDirectoryName(typeof(Common).Assembly.Location), "Config");

		/// <summary>The data types a loaded model's attributes can take, read from EcoDatatypes.xml in DataTypesPath.</summary>
		public static TypeDictionary LoadTypeDictionary() {
			TypeDictionary dictionary = new TypeDictionary();
			new TypeDictionaryReader().ReadFromFile(Path.Combine(DataTypesPath, "EcoDatatypes.xml"), dictionary);
			return dictionary;
		}

		/// <summary>The slots' default database: a compact file in the host's App_Data.</summary>
		public static string GetConnectionStringToEmbeddedDB() {
			return "Data Source=" + Path.Combine(AppContext.BaseDirectory, "App_Data", "NorviRen.sdf");
		}

		public static bool GetEmbeddedDBIsVistaDBNotCompact() {
			return false;
		}
	}
}
