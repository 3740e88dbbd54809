using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using AppCompleteGenericCommon;
using AppCompleteGeneric;
using Eco.Handles;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.UmlRt;
using NorviRen.Net.Http;
using NorviRen.NorviRenServer;
using Eco.Framework;
using EcoSpaceGenericx;


namespace EcoSpaceGenericx
{
    /// <summary>
    /// Local per-slot settings are kept in process memory only, so they are lost on restart.
    /// </summary>
    public class AppSlotSettings
    {
        /// <summary>
        /// Here is info not kept in the repository, but transients only needed to be stored locally
        /// </summary>
        public AppSlotSettings()
        {

        }
        public bool IsInitiated = false;
        /// <summary>
        /// The defaults are read from Common when each instance is built, so every new slot starts
        /// out on the embedded database.
        /// </summary>
        public string Connstr = Common.GetConnectionStringToEmbeddedDB();
        public bool IsVistaDBNotCompact = Common.GetEmbeddedDBIsVistaDBNotCompact();
        public ConnectionType Conntype = ConnectionType.BuiltInSqlCE;

        public List<string> PingServers = new List<string>();
        public string AssetsTKPath = "";
        public ServerMode ServerMode;

        

        static Dictionary<DatabaseIdentity, AppSlotSettings> _appSlotSettings = new Dictionary<DatabaseIdentity, AppSlotSettings>();
        /// <summary>
        /// There is exactly one settings object per DatabaseIdentity; it is created on first
        /// request, and later calls return that same shared instance, whose fields are read and
        /// written without a lock.
        /// </summary>
        public static AppSlotSettings GetAppSlotSettings(DatabaseIdentity dbid)
        {
            lock(_appSlotSettings)
            {
                AppSlotSettings s;
                if (!_appSlotSettings.TryGetValue(dbid, out s))
                {
                    s = new AppSlotSettings();
                    s.DBId = dbid;
                    _appSlotSettings.Add(dbid, s);
                }
                return s;
            }
        }

        public int? MasterQueueLengthInDays; // Plateaus to days if formulated too big / scale should be nullable

        public string MasterWhenSlaveURL;   // if this is empty -> it is a master
        public string MasterWhenSlavePWD;
        public string MasterWhenSlaveUser;
        public string MasterWhenSlaveAppSlot;
        public DatabaseIdentity DBId;

		//From v1.0.0.36 
		public bool VersioningCompatible;

		//From v1.0.0.37
		public int VersioningKeepHistoryWeeks;

		//From version 1.0.0.59-
		public int? LatestCountUnmergedInSlave;
		public DateTime? LatestTimeMergeInSlave;
		public DateTime? LatestTimeSeenInSlave;
		public DateTime? SlaveMergedToTime;

        //From version v5.2.0.14-
        public bool CacheInvalidationEnabled { get; set; }
        //From version v5.2.0.16-
        public string ModelIdBeforeHistoryTransformation { get; set; }

       // From version 5.2.1.4- For VistaDB WaitTillExclusive hack
        public bool IsSqlCE
        {
            get
            {
                return Conntype == ConnectionType.BuiltInSqlCE;
            }
        }
       // From version 5.2.1.4-
        // In WPF EcoSpace will use the second - but it will crash on the first - so use this setting
        public System.Data.DbType CESafeDateTimeDBType
        {
            get
            {
                if (IsSqlCE)
                    return System.Data.DbType.DateTime;
                else
                    return System.Data.DbType.DateTime2;

            }
        }

    }
}
