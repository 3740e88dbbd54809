/*
 * Keeps a process-wide pool of admin Eco spaces that load and save through PMPForAdmin's web API
 * mapper. Borrow hands out an idle space or creates and activates a new one, and BorrowedReturn
 * puts it back unless it is over ten minutes old, in which case it is deactivated and disposed.
 * The idle and lent-out lists are both guarded by locking _borrowFree, and an event is set
 * whenever the lent-out list empties, which WaitForAllBusyFromOtherThreads waits on. Credentials
 * from SetUserCredentials, or else a password generated once per process, are static fields that
 * PMPForAdmin reads when it is constructed. The type system is built once and shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eco;
using Eco.UmlCodeAttributes;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Framework;
using Eco.Ocl.Support;
using Eco.Handles;
using Eco.Cache;
using Eco.Ocl;
using Eco.Persistence;
using AppCompleteGenericCommon;
using System.Threading;

namespace AppCompleteGeneric
{
    [EcoSpaceAttribute]
    [UmlTaggedValueAttribute("Eco.InitializeNullableStringsToNull", "true")]
    [UmlTaggedValueAttribute("Eco.GenerateMultiplicityConstraints", "true")]
    public class AppCompleteAdminEcoSpace : Eco.Handles.DefaultEcoSpace, IAppCompleteCommonEcoSpace
    {
        /// <summary>
        /// Created lazily by GetTypeSystemService and then shared by every instance of this class.
        /// </summary>
        private static Eco.Services.ITypeSystemService typeSystemProvider;

        /// <summary>
        /// UTC construction time; BorrowedReturn compares against it to retire spaces older than
        /// ten minutes.
        /// </summary>
        DateTime _creationTime;

        protected AppCompleteGenericPackage IncludeEcoPackage_AppCompleteGeneric_AppCompleteGenericPackage;
        protected Eco.Web.AspProviders.EcoAspProviderPackage IncludeEcoPackage_Eco_Web_AspProviders_EcoAspProviderPackage;
        private Eco.Persistence.PersistenceMapperSharer persistenceMapperSharer1;
        private System.ComponentModel.Container components = null;

        static string _theLocalPWD = null;
        /// <summary>
        /// A list used only as a monitor object for GetTheLocalGeneratedPWD.
        /// </summary>
        static object _locksemaphor = new List<object>();

        /// <summary>
        /// The first call builds a fixed prefix, a non-negative number from four random bytes and a
        /// new GUID; later calls return that same string until the process restarts. Masking with
        /// int.MaxValue clears the sign bit, so bytes that read as -1 become 2147483647.
        /// PMPForAdmin sends this password with user "local" when no user is set.
        /// </summary>
        public static string GetTheLocalGeneratedPWD()
        {
            lock (_locksemaphor)
            {
                if (_theLocalPWD == null)
                {
                    byte[] randomBytes = new byte[4];
                    using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                        rng.GetBytes(randomBytes);
                    _theLocalPWD = "RandomizeThisOnStartAndKeepUntilRestart" + (BitConverter.ToInt32(randomBytes, 0) & int.MaxValue).ToString() + Guid.NewGuid().ToString();
                }
            }
            return _theLocalPWD;
        }

        /// <summary>
        /// Read by the PMPForAdmin constructor, so values set after a provider exists do not reach
        /// that provider.
        /// </summary>
        internal static string _user;
        internal static string _pwd;

        public static void SetUserCredentials(string user, string pwd)
        {
            _user = user;
            _pwd = pwd;
            // The user name is also given to the Eco environment, with an empty domain.
            EcoEnvironment.OverrideCurrentUserAndDomainSetting(user, "");
        }

        public AppCompleteAdminEcoSpace()
        {
            InitializeComponent(); // Needed for FrontsidePolicy, AND NOT PersistenceMapper

            PersistenceMapper = persistenceMapperSharer1; // this must be after IntitializeComponent

            // Makes the sharer take its mapper from PMPForAdmin, which points at the server's
            // admin web API.
            persistenceMapperSharer1.MapperProviderType = typeof(PMPForAdmin);
            // Kept so GetTheUsedUrl can report the URL in force when this space was built beside
            // the current one.
            _theActuallyUsedServerUrl = Common.GetNorviRenServerUrl();

            EcoServiceProvider.RegisterEcoService<ICache>(FrontsidePolicy.Cache); // circumvents a WPF designer bug
            _creationTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Double-checked locking: the outer check skips the lock once the service exists, and the
        /// inner check stops two threads that both passed the outer check from building it twice.
        /// </summary>
        public static ITypeSystemService GetTypeSystemService()
        {
            if (typeSystemProvider == null)
            {
                lock (typeof(AppCompleteAdminEcoSpace)) // serialize creation of the type system. only happens once per type system
                {
                    if (typeSystemProvider == null)
                        typeSystemProvider = DefaultEcoSpace.MakeTypeService(typeof(AppCompleteAdminEcoSpace));
                }
            }
            return typeSystemProvider;
        }

        protected override ITypeSystemService GetTypeSystemProvider()
        {
            return GetTypeSystemService();
        }

        /// <summary>
        /// This method does the following:
        /// - persists all objects saved before in nested transactions into the database. 
        /// - deletes from database objects that became dirty by deletion.
        /// </summary>
        public void UpdateDatabase()
        {
            // Does nothing when there is no persistence or dirty list, so calling it on a space
            // without them is harmless.
            if (Persistence != null && DirtyList != null)
            {
                Persistence.UpdateDatabaseWithList(DirtyList.AllDirtyObjects());
            }
        }

        public void Refresh()
        {
            EcoServiceHelper.GetEcoService<IPersistenceService>(this).Refresh(true);
        }

        /// <summary>
        /// Idle spaces; together with _borrowTaken it is only changed while _borrowFree is locked.
        /// </summary>
        static List<AppCompleteAdminEcoSpace> _borrowFree = new List<AppCompleteAdminEcoSpace>();
        static List<AppCompleteAdminEcoSpace> _borrowTaken = new List<AppCompleteAdminEcoSpace>();
        /// <summary>
        /// Public so outside code can lock it; while it is held, Borrow and DestructAllFree block.
        /// </summary>
        public static List<AppCompleteAdminEcoSpace> LockThisToFreezeJobs = new List<AppCompleteAdminEcoSpace>();
        /// <summary>
        /// Starts signalled; it is set again each time the lent-out list drops to zero.
        /// </summary>
        static AutoResetEvent _EventWhenLastReturned = new AutoResetEvent(true);
        /// <summary>
        /// Throws at once when the shutdown flag is set. The space at index 0 is taken, so idle
        /// spaces are reused oldest first. The optional refresh runs after the locks are released,
        /// so a slow refresh does not hold up other borrowers.
        /// </summary>
        public static AppCompleteAdminEcoSpace Borrow(bool withrefresh)
        {
            if (Common.ShutDownAndKillEverything)
                throw new Exception("Hard close");
            AppCompleteAdminEcoSpace es;
            lock (LockThisToFreezeJobs)
            {
                lock (_borrowFree)
                {
                    if (_borrowFree.Count == 0)
                    {
                        var app = new AppCompleteAdminEcoSpace();

                        app.Active = true;
                        _borrowFree.Add(app);
                    }
                    es = _borrowFree[0];
                    _borrowFree.RemoveAt(0);
                    _borrowTaken.Add(es);
                }
            }

            if (withrefresh)
                if (es.Active)
                    es.Refresh();

            return es;

        }
        public static void BorrowedReturn(AppCompleteAdminEcoSpace es)
        {
            
            // For example, a space created 12 minutes ago is destroyed instead of being pooled
            // again.
            if (DateTime.UtcNow.Subtract(es._creationTime).TotalMinutes>10)
            {
                Common.CentralLogging("AdminEcoSpace destroyed due to age condition (10 minutes)");
                BorrowedReturnAndDestruct(es);
                return;
            }

            lock (_borrowFree)
            {
                _borrowTaken.Remove(es);
                _borrowFree.Add(es);
            }
            // Wakes a thread waiting in WaitForAllBusyFromOtherThreads.
            if (_borrowTaken.Count == 0)
                _EventWhenLastReturned.Set();
        }

        /// <summary>
        /// Removes the space from the lent-out list, then deactivates it even with unsaved changes
        /// and disposes it. A null space only updates the list and event. Any exception during
        /// teardown is swallowed.
        /// </summary>
        public static void BorrowedReturnAndDestruct(AppCompleteAdminEcoSpace es)
        {
            lock (_borrowFree)
            {
                _borrowTaken.Remove(es);
            }
            try
            {
                if (es != null)
                {
                    es.AllowDeactivateDirty = true;

                    es.Active = false;
                    es.Dispose();
                }
                if (_borrowTaken.Count == 0)
                    _EventWhenLastReturned.Set();
            }
            catch
            {
            }

        }
        string _theActuallyUsedServerUrl;
        /// <summary>
        /// The full URI is always built from the current server URL plus the admin service path,
        /// while the second value is the URL captured at construction.
        /// </summary>
        public void GetTheUsedUrl(out string theFullUri, out string theActuallyUsedServerUrl)
        {
            theActuallyUsedServerUrl = _theActuallyUsedServerUrl;
            theFullUri = Common.GetNorviRenServerUrl() + "admin/AppCompleteGenericPMPWCF.svc";

        }

        /// <summary>
        /// Holds both pool locks while it borrows and destroys each idle space. Monitor locks are
        /// reentrant, so Borrow's own locks do not block this thread, and Borrow never creates a
        /// new space here because the free list is not empty.
        /// </summary>
        public static void DestructAllFree()
        {
            lock (LockThisToFreezeJobs)
            lock (_borrowFree)
            {
                while (_borrowFree.Count > 0)
                {
                    var es = Borrow(false);
                    BorrowedReturnAndDestruct(es);
                }
            }
        }

        public static string BuildDate()
        {
            return NorviRen.SharedInterfaces.VersionInfo.ThisVersionDateTime.ToString("yyyy-MM-dd HH:mm");
        }

        // When export occurs we have to avoid having other threads working on the model
        public static void WaitForAllBusyFromOtherThreads(int awhile)
        {
            // The event is reset only when something is lent out; otherwise the method returns at
            // once. The wait lasts at most awhile milliseconds, and the method returns whether or
            // not the event was set.
            bool listenedToEvent = false;
            lock (_borrowFree)
            {
                if (_borrowTaken.Count > 0)
                {
                    listenedToEvent = true;
                    _EventWhenLastReturned.Reset();
                }
            }
            if (listenedToEvent)
            {
                _EventWhenLastReturned.WaitOne(awhile);
            }

        }

        /// <summary>
        /// Deactivates the space before disposing designer components and the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Active = false;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {   // Designer generated code; Do not modify - changes will be overwritten when designer regenerates the code
            this.persistenceMapperSharer1 = new Eco.Persistence.PersistenceMapperSharer();
            this.persistenceMapperSharer1.MapperProviderTypeName = null;
            this.PersistenceMapper = persistenceMapperSharer1;
        }
    }
}
