/*
 * Declares the operations an application bridge must supply, all keyed by plain strings or an
 * ACApplication: table setup per database id, cache module queries, history truncation, evolve
 * script read and write, and sync block lookup. Many of these return their result as a string
 * rather than as a typed value.
 */
using Eco.Handles;
using Eco.ModelLayer;
using System;
using System.Net.WebSockets;
using System.Security.Principal;

namespace AppCompleteGenericCommon {
	public interface IAppBridge {

		void EnsureVersioningTablesInDB(String dbidstr);
		void EnsureNorviRenServerSynk(String dbidstr);
		void EnsureCacheInvalidationTables(String dbidstr);
		void EnsureAdminTables(String dbidstr,AppCompleteGeneric.ACApplication acApplication);
		string GetSpecificSyncBlockForDebug(string appslot,int id);
		void GetModelFromMaster(String appslot);
		void UseWindowsAuthentication();
		void UseFormsAuthentication();
		void RestartNorviRenServer();

		String EvolveAdminDB();
		String GetInvalidatedCacheModules(bool freshest);
		String GetUpdatedCacheModules(bool freshest);
		String GetRecentlyUpdated();
		String GetManifestRowsForCacheModule(int id);
		void DeleteCacheModule(string viewModel,int objectid);

		void TruncHistory();
		String TruncHistoryStatus();
		String RepairEvolveAdminDB();
		void WriteEvolveScript(string ascript);
		string ReadEvolveScript();
		string ValidateDB(string slot);

		/// <summary>
		/// Besides the string result, the method reports a time through lasttime, and every
		/// implementation must assign that out parameter before it returns.
		/// </summary>
		string FindSyncBlockWithDelete(string aTimeString, out DateTime lasttime, string aLookForId);
		void SubmitUploadedModelAsNewVersion(AppCompleteGeneric.ACApplication aCApplication);
		void RefreshSSJobs(AppCompleteGeneric.ACApplication aCApplication);
		string ColumnFieldConsistencyCheck(String slot);
	}
}
