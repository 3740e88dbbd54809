/*
 * Runs scheduled server-side jobs. A query expression is evaluated against an eco space, and each
 * result is then handled in one of three ways: a SysAsyncTicket is processed by running a named
 * view model or a Class.Method call on its root object, ticket objects are deleted, or every
 * action column of a named view model is run with the object as root. Action columns are
 * dispatched by name prefix to email, file saving, KPI, SQL export or import, realtime events,
 * seek, or a generic action-language expression. All the actions for one root share a single undo
 * transaction, which is either committed and saved or rolled back, and a failure then leads to an
 * attempt to write error text into the view model. Logging, e-mail, KPIs, realtime messages and
 * timing leave this class only as events raised to the host. Two caller-owned lists, shared across
 * calls and guarded by lock, keep the same view model from running twice at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;
using System.IO;
using System.Xml;
using System.Data.Common;
using System.Data;
using System.Xml.Xsl;
using System.Xml.Linq;
using Eco.FrameworkImpl.Ocl;
using Eco.Framework.Impl.Frontside;

namespace NorviRen.NorviRenServer
{
    /// <summary>
    /// Holds only a logging tag and event subscribers, so one instance can serve many job runs; the
    /// running-lists that guard concurrency are passed in by the caller on every call rather than
    /// stored here.
    /// </summary>
    public class CommonServerSideJobActions
    {

        /// <summary>
        /// Each of these events is raised only when a handler is attached; with no subscriber the
        /// KPI value, mail, log line or realtime message is dropped without any error.
        /// </summary>
        public event EventHandler<KPICreateArgs> OnKPICreate;
        public event EventHandler<LogArgs> OnLog;
        public event EventHandler<EmailArgs> OnSendEmail;
        public event EventHandler<RealtimeSubscribeArgs> OnRealtimeSubscribe;
        public event EventHandler<RealtimeTriggerArgs> OnRealtimeTrigger;

        /// <summary>
        /// Prefix put in front of most log messages built in this class; it is set once by the
        /// constructor.
        /// </summary>
        string _tagForLogging;

        public CommonServerSideJobActions(String tagForLogging)
        {
            _tagForLogging = tagForLogging;
        }
        private string GetTagForLogging()
        {
            return _tagForLogging;
        }

        /// <summary>
        /// All three overloads raise OnLog with the parts they were given left in LogArgs, so
        /// handlers must cope with Log or Exception being unset.
        /// </summary>
        public void Logging(string log)
        {
            if (OnLog != null)
                OnLog(this, new LogArgs() { Log = log });
        }

        public void Logging(Exception exc)
        {
            if (OnLog != null)
                OnLog(this, new LogArgs() { Exception = exc });
        }

        public void Logging(string log, Exception exc)
        {
            if (OnLog != null)
                OnLog(this, new LogArgs() { Log = log, Exception = exc });
        }

        /// <summary>
        /// These names are compared against the viewname argument of CommonServerSideJob_Run to
        /// choose the ticket-running or ticket-deleting branch.
        /// </summary>
        public const string kNameOfServerSideViewModelForSysAsyncTicketClass = "SysAsyncTicket_AutoChecker"; 
        public const string kNameOfServerSideViewModelForSysAsyncTicketClassTicketDelete = "SysAsyncTicket_AutoCheckerTicketDelete";

        /// <summary>
        /// Returns 0 when skipped by the vSkipQueryAndSkipJob variable or an empty psocl, returns
        /// -1 when a normal view of the same name is already running, and otherwise returns the
        /// number of query results, whether or not each one was processed. touchsummary is
        /// increased by the number of objects touched or deleted.
        /// </summary>
        public int CommonServerSideJob_Run(ref int touchsummary, IModifiableVariableList appModelVars, DefaultEcoSpace runnerspace, String psocl, int maxanswers, string viewname, DatabaseIdentity dbid, List<String> listOfActualRunningAsyncTicket, List<String> listOfActualRunningNormals)
        {
            Int32 querycount;

            // When the model has no SysAsyncTicket class, cls is null and both ticket branches are
            // bypassed, so even the ticket view names fall through to the normal per-object
            // branch.
            var cls = runnerspace.GetTheSysAsyncTicketClassIfItExists();
            if (viewname == kNameOfServerSideViewModelForSysAsyncTicketClass && cls != null)
            {
                // Builds an exclusion clause so tickets whose view model is already running are
                // not fetched again. For the running list ["A","B"] it yields " and
                // (a.viewmodel<>'A') and (a.viewmodel<>'B')"; an empty list simply removes the
                // %AVOIDRUNNING% placeholder.
                string avoidrunning = "";
                lock (listOfActualRunningAsyncTicket)
                {
                    foreach (var vm in listOfActualRunningAsyncTicket)
                    {
                        avoidrunning += " and (a.viewmodel<>'" + vm + "')";
                    }
                }
                psocl = psocl.Replace("%AVOIDRUNNING%", avoidrunning);
            }

            if (appModelVars != null)
            {
                // Only a boolean variable holding true skips the job, and it does so before any
                // query runs; a missing, null, non-bool or false value lets the job go ahead.
                var skip = appModelVars["vSkipQueryAndSkipJob"];
                if (skip != null && skip.Element != null && skip.Element.AsObject is bool && (bool)skip.Element.AsObject)
                {
                    Logging(GetTagForLogging() + " vSkipQueryAndSkipJob found and Evaluated to TRUE will not even run PS" + viewname);
                    return 0;
                }
            }

            if (string.IsNullOrEmpty(psocl))
            {
                Logging(GetTagForLogging() + " Skipping due to empty psocl");
                return 0;
            }

            // Evaluated with no root object and with the application variables, returning at most
            // maxanswers objects.
            var result = runnerspace.OclPs.Execute(null, appModelVars, psocl, maxanswers, 0);

            querycount = result.Count;

            // Only objects whose class is exactly the ticket class are run, since the test is
            // reference equality; other results are ignored here but are still counted in
            // querycount.
            if (viewname == kNameOfServerSideViewModelForSysAsyncTicketClass && cls != null)
            {
                var loop = 0;

                foreach (var o in result)
                {
                    var obj = o.AsIObject();
                    if (obj.UmlClass == cls)
                    {
                        RunOneSysAsyncTicket(ref touchsummary, appModelVars, runnerspace, dbid, obj, listOfActualRunningAsyncTicket);
                        // The path is read after the run and is used only for the progress log
                        // line.
                        var path = obj.Properties["ViewModel"].GetValue<string>();
                        loop++;
                        Logging(GetTagForLogging() + viewname + "(" + path + ") loop " + loop + "/" + result.Count);
                    }
                }
            }
            else if (viewname == kNameOfServerSideViewModelForSysAsyncTicketClassTicketDelete && cls != null)
            {
                // Each matching ticket is deleted and collected, and the whole set is then written
                // in one database update; ToArray takes a snapshot of the results before the
                // deletions start.
                var ul = runnerspace.GetEcoService<IVariableFactoryService>().CreateUntypedObjectList(false);
                foreach (var o in result.ToArray())
                {
                    var obj = o.AsIObject();
                    if (obj.UmlClass == cls)
                    {
                        obj.Delete();
                        ul.Add(obj);
                    }
                }
                // Deleted tickets count toward touchsummary, for example 5 deleted adds 5.
                touchsummary += ul.Count();
                runnerspace.Persistence.UpdateDatabaseWithList(ul);
            }
            else
            {
                // The view name is registered in the shared list so that a concurrent call with
                // the same name returns -1 at once; the finally below removes the name even when a
                // run throws.
                lock (listOfActualRunningNormals)
                {
                    if (listOfActualRunningNormals.Contains(viewname))
                        return -1;
                    listOfActualRunningNormals.Add(viewname);
                }
                try
                {
                    var loop = 0;

                    foreach (var o in result)
                    {
                        // Each result object in turn becomes the root of a fresh view model
                        // instance.
                        RunOneViewObjectCombination(ref touchsummary, appModelVars, runnerspace, viewname, dbid, o);
                        loop++;
                        Logging(GetTagForLogging() + viewname + " loop " + loop + "/" + result.Count);
                    }
                }
                finally
                {
                    lock (listOfActualRunningNormals)
                    {
                        listOfActualRunningNormals.Remove(viewname);
                    }
                }
            }

            return querycount;

        }

        /// <summary>
        /// Runs one ticket and records its outcome on the ticket. Done is set before the duplicate
        /// check, so it is also set on the in-memory object when the ticket is skipped because the
        /// same view model is already running; the later save happens only for tickets that
        /// actually ran.
        /// </summary>
        void RunOneSysAsyncTicket(ref int touchsummary, IModifiableVariableList appModelVars, DefaultEcoSpace runnerspace, DatabaseIdentity dbid, IObjectInstance theobj, List<string> listOfActualRunningAsyncTicket)
        {
            var info = "";

            theobj.Properties["Done"].SetValue(DateTime.UtcNow);
            var viewModel = theobj.Properties["ViewModel"].GetValue<string>();
            var rootid = theobj.Properties["RootId"].GetValue<string>();
            var classIdPartOfRootId = "";
            // RootId may carry a class part: "12!345" gives class part "12" and id "345". Without
            // a '!' the whole value is the id and the class part stays empty. Only the first two
            // parts are used.
            if (rootid != null && rootid.Contains("!"))
            {
                var parts = rootid.Split('!');
                classIdPartOfRootId = parts[0];
                rootid = parts[1];
            }
            // Holding the view model name for the whole run is what the %AVOIDRUNNING% clause in
            // CommonServerSideJob_Run reads to avoid fetching the same work again.
            lock (listOfActualRunningAsyncTicket)
            {
                if (listOfActualRunningAsyncTicket.Contains(viewModel))
                    return;
                listOfActualRunningAsyncTicket.Add(viewModel);
            }
            // Start and stop timing are raised as a pair, and the stop is raised in the finally so
            // it fires even when the run throws.
            Timing(viewModel, true);

            try
            {
                // A registered view model name takes this path; any other name is tried as a
                // Class.Method call further down.
                if (ViewModelDefinitionsInApplication.HasViewModel(viewModel, runnerspace.GetType()))
                {
                    var vm = ViewModelDefinitionsInApplication.ViewModelFromName(viewModel, runnerspace);
                    var rootclassname = vm.GetViewModelTypeName();

                    var cls = runnerspace.TypeSystem.AllClasses.GetItemByName(rootclassname);
                    // The class part from RootId is kept only when it is present and the root
                    // class is abstract, because an abstract root needs the concrete class id from
                    // the ticket. For "7!99" with an abstract root, 7 is kept; with a concrete
                    // root, the class's own index replaces it.
                    if (cls != null && (string.IsNullOrEmpty(classIdPartOfRootId) || !cls.IsAbstract))
                        classIdPartOfRootId = cls.InternalIndex.ToString();
                    if (cls != null)
                    {

                        // The external id is rebuilt in the form classIndex!id before the lookup.
                        var rootobj = runnerspace.GetEcoService<IExternalIdService>().ObjectForId(
                                  classIdPartOfRootId + "!" +
                                    rootid);
                        // A missing, null-instance or deleted root is not run; the reason goes
                        // into info and is stored in the ticket's Error property.
                        if (rootobj != null && !rootobj.IsNullInstance && !rootobj.Deleted)
                        {
                            RunOneViewObjectCombination(ref touchsummary, appModelVars, runnerspace, viewModel, dbid, rootobj);

                        }
                        else
                        {
                            info = "RootObject not found :" + rootid + " " + viewModel;
                        }
                    }
                    else
                    {
                        info = "ViewModel class not found:" + rootclassname + " " + viewModel;
                    }
                }
                else
                {
                    // A name with exactly one dot, such as "Order.Ship", is treated as class and
                    // method; names with no dot or several dots are reported as not found.
                    var cnm = viewModel.Split('.');
                    if (cnm.Count() == 2)
                    {
                        TreatAsAsyncTicketMethodRun(runnerspace, ref info, classIdPartOfRootId, rootid, cnm);
                    }
                    else
                        info = "ViewModel not found:" + viewModel;
                }

                // The error text is cut to the Error attribute's Eco.Length tagged value. For a
                // limit of 255 and 300 characters of text, the first 255 are kept and the full
                // text is logged. A value of -1, a missing value or an unparsable value means no
                // cut.
                var error = theobj.Properties["Error"];
                if (error.StructuralFeature != null)
                {
                    var tv = error.StructuralFeature.TaggedValues.GetItemByTag("Eco.Length");
                    if (tv != null && tv.Value != "-1")
                    {
                        int trunc;
                        if (Int32.TryParse(tv.Value, out trunc))
                        {
                            if (info.Length > trunc)
                            {
                                Logging(GetTagForLogging() + "SysAsyncTicket Error Truncated due to limit:" + trunc + " un-trunced:" + info);
                                info = info.Substring(0, trunc);
                            }
                        }
                    }
                }
                // Written even when info is empty, so a successful run leaves an empty Error on
                // the ticket.
                error.SetValue(info);
                // A value of zero or less falls back to 10 minutes; DeleteTime is then set that
                // many minutes after now in UTC.
                int keeprecMins = theobj.Properties["KeepReceiptMinutes"].GetValue<Int32>();
                if (keeprecMins <= 0)
                    keeprecMins = 10;
                theobj.Properties["DeleteTime"].SetValue(DateTime.UtcNow.AddMinutes(keeprecMins));
                
                if (!string.IsNullOrEmpty(info)) Logging(GetTagForLogging() + "SysAsyncTicket Error:" + info);
                // Only the ticket object is saved here. If anything above throws, this save is
                // skipped, but the finally still frees the view model name and stops the timer.
                runnerspace.Persistence.UpdateDatabase(theobj);
            }
            finally
            {
                lock (listOfActualRunningAsyncTicket)
                {
                    listOfActualRunningAsyncTicket.Remove(viewModel);
                }
                Timing(viewModel, false);
            }
        }

        /// <summary>
        /// Raised around each ticket run with the view model name, so a host can measure how long
        /// each one takes.
        /// </summary>
        public event EventHandler<OnTimerArgs> OnTimer;

        public class OnTimerArgs : EventArgs
        {
            public string ViewModelName { get; set; }
            public bool StartNotSTop { get; set; }
        }

        /// <summary>
        /// Raises OnTimer when a handler is attached; startNotStop is true on entry and false on
        /// exit.
        /// </summary>
        private void Timing(string label, bool startNotStop)
        {
            if (OnTimer != null)
                OnTimer(this, new OnTimerArgs() { ViewModelName = label, StartNotSTop = startNotStop });
        }

        /// <summary>
        /// Reports problems only through the ref error string and never throws for a missing class,
        /// method or instance. The class id rule matches RunOneSysAsyncTicket: the ticket's class
        /// part is kept only for an abstract class.
        /// </summary>
        void TreatAsAsyncTicketMethodRun(DefaultEcoSpace runnerspace, ref string error, string classid, string rootid, string[] classAndMethod)
        {
            var cls = runnerspace.TypeSystem.AllClasses.GetItemByName(classAndMethod[0]);
            if (cls != null)
            {
                var m = cls.AllMethods.GetItemByName(classAndMethod[1]);
                if (m != null)
                {
                    if (string.IsNullOrEmpty(classid) || !cls.IsAbstract)
                        classid = cls.InternalIndex.ToString();

                    var obj = runnerspace.GetEcoService<IExternalIdService>().ObjectForId(
                        classid + "!" +
                        rootid);
                    var methodDesc = classAndMethod[0] + "." + classAndMethod[1] + " " + rootid;
                    if (obj != null)
                    {
                        try
                        {
                            // The expression checks the method's "?" enable form first; when
                            // enabled it calls the method and yields true, otherwise false. A
                            // disabled method is therefore logged as not executed and is not
                            // reported as an error.
                            var vt = runnerspace.ActionLanguage.Evaluate(obj, "if self." + m.Name + "? then self." + m.Name + ";true\r\n else false endif");
                            if (vt.GetValue<bool>())
                                Logging(GetTagForLogging() + "SysAsyncTicket Method Enabled and executed:" + methodDesc);
                            else
                                Logging(GetTagForLogging() + "SysAsyncTicket Method NOT Enabled and NOT executed:" + methodDesc);
                            // Saves every dirty object in the space, not only the target, so side
                            // effects of the method are persisted as well.
                            runnerspace.Persistence.UpdateDatabaseWithList(runnerspace.GetEcoService<IDirtyListService>().AllDirtyObjects());
                        }
                        catch (Exception exc)
                        {
                            // The exception message is turned into error text and is not rethrown,
                            // so the ticket still receives its Error, DeleteTime and save.
                            error = "Treating as Method call but execution failed :" + methodDesc + " " + exc.Message;
                        }
                    }
                    else
                    {
                        error = "Treating as Method call but instance not found:" + methodDesc;
                    }
                }
                else
                {
                    error = "Treating as Method call but method not found:" + classAndMethod[0] + "." + classAndMethod[1];
                }
            }
            else
            {
                error = "Treating as Method call but class not found:" + classAndMethod[0];
            }
        }

        /// <summary>
        /// Builds a view model instance rooted at io, copies in application variables whose name
        /// and type match, runs all root actions, and disposes the instance in the finally even
        /// when an action path throws.
        /// </summary>
        public void RunOneViewObjectCombination(ref int touchsummary, IModifiableVariableList appModelVars, DefaultEcoSpace runnerspace, String viewname, DatabaseIdentity dbid, IEcoObject io)
        {
            var vmc = ViewModelHelper.CreateFromViewModel(viewname, runnerspace, io, false);
            try
            {
                if (!string.IsNullOrEmpty(vmc.ViewModelClass.ViewModel.QueryPlanFeedback))
                    Logging(GetTagForLogging() + "QUERYPLANFEEDBACK " + viewname + " " + vmc.ViewModelClass.ViewModel.QueryPlanFeedback);
                if (appModelVars != null)
                {
                    // Copies values by name into the view model's own variable list before any
                    // action expression is evaluated.
                    MergeVariablesBasedOnNameFromFirstToSecond(appModelVars, vmc.ViewModelClass.ViewModel.GetIExternalVariableList());
                }

                ExecuteAllRootClassActionsOnViewModel_OnFailWriteToModel(runnerspace, vmc, dbid, ref touchsummary);

            }
            finally
            {
                vmc.Dispose();
            }
        }

        /// <summary>
        /// Runs all actions and saves the result; the _SkipSaving variant below is the same except
        /// that the changes are left unsaved in the space.
        /// </summary>
        public void ExecuteAllRootClassActionsOnViewModel_OnFailWriteToModel(DefaultEcoSpace rmes, VMClass vmc, DatabaseIdentity dbid, ref int touchsummary)
        {
            ExecuteAllRootClassActionsOnViewModel_OnFailWriteToModel_Internal(rmes, vmc, dbid, ref touchsummary, true);
        }

        public void ExecuteAllRootClassActionsOnViewModel_OnFailWriteToModel_SkipSaving(DefaultEcoSpace rmes, VMClass vmc, DatabaseIdentity dbid, ref int touchsummary)
        {
            ExecuteAllRootClassActionsOnViewModel_OnFailWriteToModel_Internal(rmes, vmc, dbid, ref touchsummary, false);
        }
        private void ExecuteAllRootClassActionsOnViewModel_OnFailWriteToModel_Internal(DefaultEcoSpace rmes, VMClass vmc, DatabaseIdentity dbid, ref int touchsummary,bool saveAfterExecute)
        {
            // Removing before adding keeps exactly one handler attached even when the same view
            // model is run again.
            vmc.ViewModelClass.ViewModel.OnSelfVMSearch -= ViewModel_OnSelfVMSearch;
            vmc.ViewModelClass.ViewModel.OnSelfVMSearch += ViewModel_OnSelfVMSearch;

            var info = "<no error info available>";
            Exception exceptioninfo = null;
            // Failures come back through the out parameters instead of being thrown; a non-null
            // exception triggers the error-writing path.
            ExecuteAllRootClassActionsOnViewModel(rmes, vmc, dbid, ref touchsummary, out info, out exceptioninfo, saveAfterExecute);
            if (exceptioninfo != null)
            {
                ExecuteOnErrorActionIfFound_NeverFail(rmes, vmc, info, exceptioninfo, saveAfterExecute);

            }
        }

        /// <summary>
        /// Builds manifest rows describing what the cache holds. A fully fetched non-singleton
        /// class gives one "**allinstances" row with id "-1", and each loaded object gives one row
        /// per fetched, subscribed, non-dirty member, with ignore lists taken from the view model.
        /// </summary>
        public List<ManifestRow> HandleNorviRenCache_UpdateOrCreateManifest(DefaultEcoSpace runnerspaceforcache, VMClass vmc)
        {
            var rows = new List<ManifestRow>();
            // Starting at 1 forces at least one call; the loop repeats until no member evaluation
            // is still pending.
            var vmrunningcount = 1;
            while (vmrunningcount > 0)
                vmc.EnsureMembersAreUpToDate(out vmrunningcount);

            var ignoreClass = new HashSet<string>();
            var ignoreObjects = new HashSet<IObject>();
            foreach (var k in vmc.AsDictionary.Keys)
            {
                // Only the column named exactly CacheIgnoreClasses is read here; string entries
                // become class names to skip, and any other entries are ignored.
                if ((k == "CacheIgnoreClasses") && (vmc.AsDictionary[k] is VMNativeTypeCollection))
                {
                    var value = (vmc.AsDictionary[k] as VMNativeTypeCollection).Value;
                    if (value is System.Collections.IEnumerable)
                    {
                        foreach (var o in (value as System.Collections.IEnumerable))
                        {
                            if (o is string)
                            {
                                ignoreClass.Add(o as string);
                            }
                        }
                    }
                }
                else if ((k.StartsWith("CacheIgnoreObjects")) && (vmc.AsDictionary[k] is VMNativeTypeCollection))
                {
                    // Every column whose name starts with CacheIgnoreObjects adds objects, so
                    // several such columns combine into one ignore set.
                    var value = (vmc.AsDictionary[k] as VMNativeTypeCollection).Value;
                    if (value is System.Collections.IEnumerable)
                    {
                        foreach (var o in (value as System.Collections.IEnumerable))
                        {
                            if (o is IEcoObject)
                            {
                                var obj = (o as IEcoObject).AsIObject();
                                if (!ignoreObjects.Contains(obj))
                                    ignoreObjects.Add(obj);
                            }
                        }
                    }
                }

            }

            var fetchedClasses = new HashSet<string>();
            // Classes in the ignore list are skipped before the fetch test, so they never get an
            // allinstances row.
            foreach (IClass cls in runnerspaceforcache.TypeSystem.AllClasses)
            {
                if (ignoreClass.Contains(cls.Name))
                    continue;
                if (runnerspaceforcache.Extents.IsAllKnownFetched(cls))
                {
                    // Singleton classes are left out even when fully fetched.
                    if (!cls.TaggedValues.ValueForTagBoolean(EcoTaggedValues.IsSingleton.Tag, false))
                    {
                        rows.Add(new ManifestRow() { classname = cls.Name, membername = "**allinstances", id = "-1" });
                        fetchedClasses.Add(cls.Name);
                    }
                }
            }
                 
            var stateService = runnerspaceforcache.GetEcoService<IStateService>();
            // Each cached locator is cast to the frontside type; locators with null Contents are
            // skipped.
            foreach (var l in runnerspaceforcache.CacheContent.Cache.GetAllLocators())
            {
                var sl = (DefaultFrontsideLocator)l;
                if (sl.Contents != null)
                {
                    // Only members that have at least one subscription and a non-default fetch are
                    // considered.
                    var membersfetched = sl.MembersWithAtLeastOneSubscriptionAndNonDefaultFetchedFetched();
                    var lid = sl.ObjectId.Key.ToString();
                    var lclass = sl.UmlClass;
                    if (ignoreObjects.Contains(sl.AsIObject()))
                        continue;

                    foreach (var m in membersfetched)
                    {
                        var feat = lclass.AllStructuralFeatures[m];
                        var featclass = feat.Owner as IClass;
                        // The owner of the feature is checked, so a member inherited from an
                        // ignored base class is skipped even on an object of a class that is not
                        // ignored; owners with internal index 0 are skipped too.
                        if ((featclass.InternalIndex == 0)||(ignoreClass.Contains(featclass.Name)))
                            continue;
                        // Dirty members are left out because their cached value differs from what
                        // is stored.
                        if (!stateService.IsDirty(sl.Properties[m]))
                        {
                            rows.Add(new ManifestRow() { id = lid, classname = lclass.Name, membername = feat.Name });
                            // For an end with an association class, the opposite end of the
                            // association-class end pointing here is listed as well, so the link
                            // objects appear in the manifest next to the association.
                            if (feat is IAssociationEnd)
                            {
                                var ae = feat as IAssociationEnd;
                                if ((ae.AssociationClass != null) && (ae.AssociationClassEndPointingHere != null) && (ae.AssociationClassEndPointingHere.OppositeEnd != null))
                                {
                                    rows.Add(new ManifestRow() { id = lid, classname = lclass.Name, membername = ae.AssociationClassEndPointingHere.OppositeEnd.Name });
                                }
                            }
                        }
                    }
                }
            }

            return rows;
        }



        /// <summary>
        /// Never rethrows. It discards every dirty change in the space, then in a new transaction
        /// writes the error text and exception text into columns starting with errorinfo and
        /// exceptioninfo and runs an action starting with onexception. Any failure along the way is
        /// logged and rolled back.
        /// </summary>
        void ExecuteOnErrorActionIfFound_NeverFail(DefaultEcoSpace rmes, VMClass vmc, string errorinfo, Exception exceptioninfoforcaller,bool saveAfterExecute)
        {
            Logging(GetTagForLogging() + "CatchException - will try and write info to ViewModel :" + errorinfo);
            rmes.GetEcoService<IPersistenceService>().DiscardChanges(rmes.DirtyList.AllDirtyObjects());
            rmes.GetEcoService<IUndoService>().StartTransaction();
            try
            {
                ViewModelColumn errorcolumn = null;
                ViewModelColumn exceptioncolumn = null;
                ViewModelColumn onexceptioncolumn = null;
                #region get columns
                // Names are compared by lowercase prefix. The loop stops only once all three are
                // found, so until then a later matching column replaces an earlier one.
                foreach (var vmcAttr in vmc.VMClassDescriptor.ViewModelClass.Columns)
                {
                    string name = vmcAttr.Name.ToLower();
                    if (!vmcAttr.IsAction)
                    {


                        if (name.StartsWith("errorinfo"))
                            errorcolumn = vmcAttr;
                        if (name.StartsWith("exceptioninfo"))
                            exceptioncolumn = vmcAttr;
                    }
                    else
                    {
                        if (name.StartsWith("onexception"))
                            onexceptioncolumn = vmcAttr;
                    }

                    if ((exceptioncolumn != null) && (errorcolumn != null) && (onexceptioncolumn != null))
                    {
                        break;
                    }
                }

                // The text is cut to the column's Eco.Length tagged value when that parses to a
                // positive number; for "50", 80 characters become 50. Otherwise it is written
                // whole.
                if ((errorcolumn != null) && (vmc[errorcolumn.Name] is VMNativeTypeAttribute))
                {
                    Logging(GetTagForLogging() + "CatchException:Found column : " + errorcolumn.Name + " trying to set " + errorinfo);
                    var len = errorcolumn.TaggedValueLocalAndModelInfo("Eco.Length");
                    if (!string.IsNullOrEmpty(len))
                    {
                        var x = 0;
                        if (Int32.TryParse(len, out x) && (x > 0) && (errorinfo.Length > x))
                        {
                            errorinfo = errorinfo.Substring(0, x);
                        }
                    }

                    (vmc[errorcolumn.Name] as VMNativeTypeAttribute).Value = errorinfo;
                    Logging(GetTagForLogging() + "CatchException:Found column : " + errorcolumn.Name + " set was ok");
                }
                else
                    Logging(GetTagForLogging() + "ErrorInfo column not found");

                // Set when the exception column is written or the onexception action runs; writing
                // only the errorinfo column does not count.
                var sucess = false;
                if ((exceptioncolumn != null) && (vmc[exceptioncolumn.Name] is VMNativeTypeAttribute))
                {
                    // Message and stack trace are joined by CRLF and cut to the attribute's Length
                    // when that is not -1 and the text is longer.
                    var info = exceptioninfoforcaller.Message + "\r\n" + exceptioninfoforcaller.StackTrace;
                    Logging(GetTagForLogging() + "CatchException:Found column : " + exceptioncolumn.Name + " trying to set " + info);
                    var cx = (vmc[exceptioncolumn.Name] as VMNativeTypeAttribute).IElement as IProperty;
                    if (cx != null)
                    {
                        var cxsf = cx.StructuralFeature as IAttribute;
                        if (cxsf != null)
                        {
                            if (cxsf.Length >-1 && cxsf.Length<info.Length)
                                info = info.Substring(0, cxsf.Length);                                
                        }
                    }                    
                    (vmc[exceptioncolumn.Name] as VMNativeTypeAttribute).Value = info;
                    Logging(GetTagForLogging() + "CatchException:Found column : " + exceptioncolumn.Name + " set was ok");
                    sucess = true;
                }
                else
                    Logging(GetTagForLogging() + "exceptioninfo column not found");

                // The onexception action runs without checking its enable expression, against the
                // view model's content and variables.
                if (onexceptioncolumn != null)
                {
                    Logging(GetTagForLogging() + "CatchException:Found action column : " + onexceptioncolumn.Name + " trying to execute ");
                    vmc.Sp.GetEcoService<IActionLanguageService>().Execute(vmc.Content, onexceptioncolumn.Expression, onexceptioncolumn.ViewModel.GetIExternalVariableList());
                    Logging(GetTagForLogging() + "CatchException:Found action column : " + onexceptioncolumn.Name + " execution was ok");
                    sucess = true;
                }
                else
                    Logging(GetTagForLogging() + "onexception action column not found");
                #endregion

                // Commits the writes. They are saved to the database only when saveAfterExecute is
                // set; otherwise they stay dirty in the space.
                rmes.GetEcoService<IUndoService>().CommitTransaction();
                if (saveAfterExecute)
                {
                    vmc.Sp.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(vmc.Sp.GetEcoService<IDirtyListService>().AllDirtyObjects());

                    // The success line appears only when the exception column or action was used;
                    // otherwise a hint about adding error handling is logged.
                    if (sucess)
                        Logging(GetTagForLogging() + "CatchException: saved ");
                    else
                    {
                        Logging(GetTagForLogging() + "Consider adding error catch https://docs.example/Documentation:Debugging_Serverside_actions ");
                    }
                }
            }
            catch (Exception ex)
            {
                // The rollback below is done only while a transaction is still open, for example
                // not after the commit has already gone through.
                Logging(GetTagForLogging() + "CatchException FAILED: Rolling back  Error as follows ");
                Logging(GetTagForLogging(), ex);
                if (rmes.GetEcoService<IUndoService>().IsInTransaction)
                    rmes.GetEcoService<IUndoService>().RollbackTransaction();
            }
        }

        /// <summary>
        /// Runs every action column in column order inside one undo transaction. Nothing is
        /// rethrown to the caller: on failure the transaction is rolled back, and info and the
        /// exception are returned through the out parameters. On success the changes are committed,
        /// optionally saved, and counted into touchsummary.
        /// </summary>
        void ExecuteAllRootClassActionsOnViewModel(DefaultEcoSpace rmes, VMClass vmc, DatabaseIdentity dbid, ref int touchsummary, out string errorinfoforcaller, out Exception exceptioninfoforcaller,bool saveAfterExecute)
        {
            String info = "";
            errorinfoforcaller = "";
            exceptioninfoforcaller = null;

            rmes.GetEcoService<IUndoService>().StartTransaction();


            String actioncurrent = "no action yet";
            String name = "no name yet";
            // Label used in failure logs, in the form ViewModelClass:Class:externalId; it stays
            // "no name yet" when the element is not an IObject.
            if ((vmc.ViewModelClass != null) && (vmc.Element is IObject))
                name = vmc.ViewModelClass.Name + ":" + vmc.ViewModelClass.IClass.Name + ":" + (vmc.Element as IObject).ExternalId();
            try
            {
                // Tracks the dirty count so each action's log line shows its own share. With 3
                // dirty after the first action and 7 after the second, it logs 3 and then 4.
                int countbefore = 0;
                
                foreach (var vmcAttr in vmc.VMClassDescriptor.ViewModelClass.Columns)
                {
                    if (vmcAttr.IsAction)
                    {
                        actioncurrent = vmcAttr.Name;
                        if (info != "")
                            info += "\r\n";
                        try
                        {


                            // info is reset for each action to describe it, so after the loop it
                            // holds the text of the last action only.
                            info = vmcAttr.ViewModel.RootViewModelClass.Name + "." + vmcAttr.ViewModel.RootViewModelClass.Name +
                                   "." + vmcAttr.Name;

                            bool enabled;
                            string setEnabledEx;
                            // An enable expression overridden from an abstract action takes
                            // precedence. The result is cast to bool, so a null or non-boolean
                            // result throws and fails the whole run.
                            if (vmcAttr.EnableExpressionOverrideFromAbstractAction != "")
                                setEnabledEx = vmcAttr.EnableExpressionOverrideFromAbstractAction;
                            else
                                setEnabledEx = vmcAttr.ExpressionForEnable;
                            enabled = (bool)vmc.Sp.GetOclService().Evaluate(vmc.Content, setEnabledEx, vmcAttr.ViewModel.GetIExternalVariableList()).AsObject;

                            var elem = vmc.Content;
                            // Dispatch uses the lowercase name prefix, and the first match in this
                            // order wins, so "kpiEmail" is a KPI action. Email and savefile
                            // columns are special only when their Expression is empty; with an
                            // expression they fall through to the generic branch.
                            if (enabled)
                            {
                                info += " executed on ";
                                if (elem != null)
                                    info += (elem as IObject).DefaultStringRepresentation;
                                else
                                    info += "null";

                                var lowname = vmcAttr.Name.ToLower();
                                // Onexception actions are only noted here; they run from the error
                                // path after a failure.
                                if (lowname.StartsWith("onexception"))
                                {
                                    info = info + " THIS IS AN ONEXCEPTION Action " + lowname;
                                    info += " not executed unless something fails";
                                }
                                else
                                if (lowname.StartsWith("email") && string.IsNullOrEmpty(vmcAttr.Expression))
                                {
                                    info = info + " THIS IS AN EMAIL ACTION " + lowname;
                                    DoEmailAction(vmc, dbid, ref info);
                                }
                                else
                                if (lowname.StartsWith("savefile") && string.IsNullOrEmpty(vmcAttr.Expression))
                                {
                                    // The text after "savefile" becomes a postfix. For "savefileb"
                                    // the postfix is "b", and DoSaveFileAction then reads
                                    // filenameb, pathb, xsltb and filedatab.
                                    var posfix = lowname.Replace("savefile", "");
                                    info = info + " THIS IS A SAVEFILE ACTION " + lowname + "with postfix " + posfix;
                                    DoSaveFileAction(vmc, dbid, ref info,posfix);
                                }
                                else
                                if (lowname.StartsWith("kpi"))
                                {
                                    info = info + " THIS IS A KPI ACTION " + lowname;
                                    DoKPIAction(vmc, dbid, ref info);
                                }

                                else
                                if (lowname.StartsWith("sqlexport"))
                                {
                                    info = info + " THIS IS A SQLEXPORT ACTION " + lowname;
                                    DoSQLExportAction(vmc, dbid, ref info);
                                }
                                else
                                if (lowname.StartsWith("sqlimport"))
                                {
                                    info = info + " THIS IS A SQLIMPORT ACTION " + lowname;
                                    DoSQLImportAction(vmc);
                                }
                                else
                                if (lowname.StartsWith("realtimesubscribetoevent"))
                                {
                                    info = info + " THIS IS A RealtimeSubscribeToEvent " + lowname;
                                    DoRealtimeSubscribeToEvent(vmc);
                                }
                                else
                                if (lowname.StartsWith("realtimetriggerevent"))
                                {
                                    info = info + " THIS IS A RealtimeTriggerEvent " + lowname;
                                    DoRealtimeTriggerEvent(vmc);
                                }
                                else
                                if (vmcAttr.IsSeekAction())
                                {
                                    DoSeekAction(vmc.ViewModelClass.ViewModel);
                                }
                                else
                                {
                                    info = info + " THIS IS A GENERIC ACTION " + lowname;
                                    // Of abstract actions, only FrameworkAction.Save is run. It
                                    // commits the current transaction, saves all dirty objects and
                                    // starts a new transaction, so a later failure rolls back only
                                    // the work done after this point.
                                    if (vmcAttr.AbstractActionIdRef != null && vmcAttr.GetAbstractAction() != null)
                                    {
                                        var act = vmcAttr.GetAbstractAction();
                                        if (act.ExecuteFrameworkRuntimeAction != Eco.Actions.Runtime.ExecuteFrameworkRuntimeActionRT.Save)
                                        {
                                            info += " This action was hooked to an AbstractAction - the only valid AbstractActions on server is FrameworkAction.Save. This action is SKIPPED  ";
                                        }
                                        else
                                        {
                                            info += " FrameworkAction.Save ";
                                            var dirty = vmc.Sp.GetEcoService<IDirtyListService>().AllDirtyObjects().Count();
                                            Logging(GetTagForLogging() + "FrameworkAction.Save: " + info + " " + vmcAttr.ViewModel.RootViewModelClass.Name + " touched " + dirty + " forced Commit and Open of new transaction");
                                            rmes.GetEcoService<IUndoService>().CommitTransaction();
                                            vmc.Sp.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(vmc.Sp.GetEcoService<IDirtyListService>().AllDirtyObjects());
                                            rmes.GetEcoService<IUndoService>().StartTransaction();
                                            Logging(GetTagForLogging() + "Transaction restarted");
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Generic actions run their expression on the content
                                            // with the view model's variables.
                                            vmc.Sp.GetEcoService<IActionLanguageService>().Execute(elem, vmcAttr.Expression, vmcAttr.ViewModel.GetIExternalVariableList());
                                        }
                                        catch (Exception exc)
                                        {
                                            // A suspected SQL passthrough problem gets extra log
                                            // lines; the exception is rethrown in every case.
                                            if (exc.InnerException is Eco.FrameworkImpl.Ocl.ExceptionWithSQLPassthroughSuspect)
                                            {
                                                Logging(GetTagForLogging() + "SQLPASSTHROUGHISSUE OPERATIONS HALTED AND ROLLEDBACK FOR " + vmcAttr.ViewModel.RootViewModelClass.Name);
                                                Logging(GetTagForLogging() + "SQLPASSTHROUGHISSUE : " + exc.Message);
                                            }
                                            throw;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                info += " Skipped ";
                                if (elem != null)
                                    info += (elem as IObject).DefaultStringRepresentation;
                                else
                                    info += "null";
                                info = info + " due to enable==false. Enable expression: " + setEnabledEx;
                            }
                            // The dirty delta is logged for skipped actions too, and those
                            // normally show 0.
                            var dirty2 = vmc.Sp.GetEcoService<IDirtyListService>().AllDirtyObjects().Count();
                            Logging(GetTagForLogging() + "Execute: " + info + " " + vmcAttr.ViewModel.RootViewModelClass.Name + " touched " + (dirty2 - countbefore) + " objects");
                            countbefore = dirty2;


                        }
                        catch (Exception exc1)
                        {
                            // Logs the name and action of the failure, then rethrows to the outer
                            // catch, which records it and rolls back.
                            Logging(GetTagForLogging() + "Execute: " + name + " " + actioncurrent + info, exc1);
                            throw;
                        }
                    }

                }

                // dirty3 is counted after the commit and is added to touchsummary even when saving
                // is skipped.
                rmes.GetEcoService<IUndoService>().CommitTransaction();
                var dirty3 = vmc.Sp.GetEcoService<IDirtyListService>().AllDirtyObjects().Count();
                if (saveAfterExecute)
                {
                    vmc.Sp.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(vmc.Sp.GetEcoService<IDirtyListService>().AllDirtyObjects());
                    if (dirty3 > 0)
                        Logging(GetTagForLogging() + "Execute: " + info + " saved " + dirty3 + " objects");
                }
                touchsummary += dirty3;
            }
            catch (Exception exc)
            {
                errorinfoforcaller = info;
                exceptioninfoforcaller = exc;

                Logging(GetTagForLogging() + "Rolling back " + info + " Error as follows ");
                Logging(exc);
                // Checked because a failure during the final save can happen after the commit,
                // when no transaction is open any more.
                if (rmes.GetEcoService<IUndoService>().IsInTransaction)
                    rmes.GetEcoService<IUndoService>().RollbackTransaction();

            }

        }

        /// <summary>
        /// Reads eventguid, eventdata and eventremoveaftersend from native columns by exact
        /// lowercase name. A missing guid logs and returns without failing the run, while a handler
        /// exception is logged with its inner message and rethrown.
        /// </summary>
        private void DoRealtimeTriggerEvent(VMClass vmc)
        {
            String eventGuid = "";
            String eventData = "";
            bool eventremoveaftersend = false;
            foreach (var vmcAttr in vmc.VMClassDescriptor.ViewModelClass.Columns)
            {
                if (!vmcAttr.IsAction)
                {
                    if (vmc[vmcAttr.Name] is VMNativeTypeAttribute)
                    {
                        var name = vmcAttr.Name.ToLower();
                        if (name == "eventguid")
                            eventGuid = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        if (name == "eventdata")
                            eventData = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;                        
                        if (name == "eventremoveaftersend")
                            eventremoveaftersend = (bool)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;                        
                    }
                }
            }
            if (string.IsNullOrEmpty(eventGuid))
            {
                Logging(GetTagForLogging() + "RealtimeTriggerEvent requires 'eventguid'  ");
                return;
            }
           
            Logging(GetTagForLogging() + "RealtimeTriggerEvent " + eventGuid);

            try
            {
                if (OnRealtimeTrigger != null)
                {
                    var x = new RealtimeTriggerArgs();
                    x.EventGuid = eventGuid;
                    x.EventData = eventData;
                    x.EventRemoveAfterSend = eventremoveaftersend;                    
                    OnRealtimeTrigger(this, x);
                }
                Logging(GetTagForLogging() + "RealtimeTriggerEvent done");
            }
            catch (Exception exc)
            {
                var msg = "Error during RealtimeTriggerEvent " + exc.Message;
                if (exc.InnerException != null)
                    msg += " " + exc.InnerException.Message;
                Logging(GetTagForLogging() + msg);
                throw;
            }

        }       

        /// <summary>
        /// Reads realtimehub, eventguid and eventcookie the same way; the hub may be empty, but a
        /// missing guid or cookie logs and returns without raising the event.
        /// </summary>
        private void DoRealtimeSubscribeToEvent(VMClass vmc)
        {
            String realtimehub = "";
            String eventGuid = "";
            String eventCookie = "";
            foreach (var vmcAttr in vmc.VMClassDescriptor.ViewModelClass.Columns)
            {
                if (!vmcAttr.IsAction)
                {
                    if (vmc[vmcAttr.Name] is VMNativeTypeAttribute)
                    {
                        var name = vmcAttr.Name.ToLower();
                        if (name == "realtimehub")
                            realtimehub = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        else
                        if (name == "eventguid")
                            eventGuid = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        else
                        if (name == "eventcookie")
                            eventCookie = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;

                    }
                }
            }
            if (string.IsNullOrEmpty(eventGuid) || string.IsNullOrEmpty(eventCookie))
            {
                Logging(GetTagForLogging() + "RealtimeSubscribeToEvent requires 'realtimehub'(optional empty==local) and 'eventguid' and 'eventcookie' ");
                return;
            }

            Logging(GetTagForLogging() + "RealtimeSubscribeToEvent " + realtimehub + "\\" + eventGuid + "\\" + eventCookie);

            try
            {
                if (OnRealtimeSubscribe != null)
                {
                    var x = new RealtimeSubscribeArgs();
                    x.RealtimeHub = realtimehub;
                    x.EventGuid = eventGuid;
                    x.EventCookie = eventCookie;
                    OnRealtimeSubscribe(this, x);
                }
                Logging(GetTagForLogging() + "RealtimeSubscribeToEvent done");
            }
            catch (Exception exc)
            {
                var msg = "Error during RealtimeSubscribeToEvent" + exc.Message;
                if (exc.InnerException != null)
                    msg += " " + exc.InnerException.Message;
                Logging(GetTagForLogging() + msg);
                throw;
            }

        }

        /// <summary>
        /// Reads connection, query and target settings from native columns, and every other native
        /// column becomes a SQL parameter named after the column. It then runs the query, turns
        /// every row into strings, and imports them into the target view model in batches of 2000
        /// rows.
        /// </summary>
        private void DoSQLImportAction(VMClass vmc)
        {
            String connectionstring = "";
            String commandstring = "";
            String keystring = "";
            String vmname = "";
            String nestingname = "";
            String optionalfilter = "";
            bool cacheLookups = true;
            bool useODBC = false;
            int commandtimeout = 30;
            List<String> vmcolumntodefaultstring = new List<string>();
            foreach (var vmcAttr in vmc.VMClassDescriptor.ViewModelClass.Columns)
            {
                if (!vmcAttr.IsAction)
                {
                    if (vmc[vmcAttr.Name] is VMNativeTypeAttribute)
                    {
                        var name = vmcAttr.Name.ToLower();
                        if (name == "connectionstring")
                            connectionstring = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;

                        // The connectionstring test above is a separate if, so a column with that
                        // name also reaches the final else and is added to the parameter list.
                        if (name == "connectionstringodbc")
                        {
                            useODBC = true;
                            connectionstring = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        }
                        else if (name == "commandtimeout")
                        {
                            if ((vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value is Int32)
                                commandtimeout = (Int32)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        }
                        else
                                    if (name == "query")
                            commandstring = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        else
                                    if (name == "key")
                            keystring = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        else
                                    if (name == "viewmodel")
                            vmname = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        else
                                   if (name == "nesting")
                        {
                            // With nesting set, the current view model class becomes the import
                            // view model and the nested class "viewmodel.nesting" is the target.
                            vmname = vmc.VMClassDescriptor.ViewModelClass.Name;
                            nestingname = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        }
                        else
                                   if (name == "optionalfilter")
                            optionalfilter = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        else
                                    if (name == "cachelookups")
                            cacheLookups = (bool)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                        else
                            vmcolumntodefaultstring.Add(vmcAttr.Name);
                    }
                }
            }
            // A missing connection string, query or target view model logs the requirements and
            // imports nothing, without failing the run.
            if (string.IsNullOrEmpty(connectionstring) || string.IsNullOrEmpty(commandstring) || string.IsNullOrEmpty(vmname))
            {
                Logging(GetTagForLogging() + "SQLImport requires 'connectionstring' (or connectionstringodbc) and 'query' and 'viewmodel' (or 'nesting') as attributes on root class - optionally also 'key', and cachelookups(bool default true)");
                return;
            }
           
            if (!string.IsNullOrEmpty(nestingname))
            {
                if (!vmc.ViewModelClass.ViewModel.AllViewModelClasses.ContainsKey(nestingname))
                {
                    Logging(GetTagForLogging() + "SQLImport - when having nesting set (" + nestingname + ") that nesting must exist in the SQLImport viewmodel");
                    return;
                }
            }
            // Only the first 15 characters of the connection string are logged; a shorter string
            // is logged whole.
            Logging(GetTagForLogging() + "SQLImport " + connectionstring.Substring(0, Math.Min(15, connectionstring.Length)) + "...\\" + commandstring + "\\" + vmname + "\\Key=" + keystring + "\\Nesting=" + nestingname);

            try
            {
                var data = new List<string[]>();
                var firstrowfieldcount = 0;
                using (var connection = GetExtDBConnection(useODBC)) 
                {
                    
                    connection.ConnectionString = connectionstring;
                    connection.Open();
                    var command = GetExtDBCommand(commandstring, connection, null,commandtimeout);

                    CheckAndPopulateSqlParameters(command, vmc, vmcolumntodefaultstring);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var row = new List<string>();
                            // Overwritten on each row, so it ends with the last row's field count,
                            // or 0 when there are no rows.
                            firstrowfieldcount = reader.FieldCount;
                            for (var i = 0; i < reader.FieldCount; i++)
                            {
                                // Null values become empty strings; other values, including
                                // database nulls, use their ToString text.
                                var val = reader.GetValue(i);
                                if (val == null)
                                    row.Add("");
                                else
                                    row.Add(val.ToString());
                            }
                            data.Add(row.ToArray());
                        }
                    }
                }
                Logging(GetTagForLogging() + "SQLImport #Fields In QueryResult " + firstrowfieldcount);
                if (data.Count>0)
                {
                    Logging(GetTagForLogging() + "SQLImport Example of firstRowData ");
                    var x = 0;
                    foreach (var y in data[0])
                    {
                        Logging(GetTagForLogging() + "SQLImport cell" + x + " " + y);
                        x++;
                    }
                }
                Logging(GetTagForLogging() + "SQLImport #Rows in QueryResult " + data.Count);
                // Rows are taken from the front of the list: 4500 rows give batches of 2000, 2000
                // and 500, and each batch gets a fresh view model root and its own header row.
                while (data.Count > 0)
                {
                    
                    var datarows = new List<string[]>();
                    while ((data.Count>0)&&(datarows.Count<2000))
                    {
                        datarows.Add(data[0]);
                        data.RemoveAt(0);
                    }

                    if (datarows.Count>0)
                    {
                        if (data.Count > 0)
                            Logging(GetTagForLogging() + "SQLImport Batched - rows left:  " + data.Count);

                        var rmes = Eco.Services.EcoServiceHelper.GetEcoSpaceService(vmc.Sp) as EcoSpace;
                        var vmroot = ViewModelHelper.CreateFromViewModel(vmname, rmes, null, false);
                        var headers = new List<string>();
                        var vm = vmroot.ViewModelClass;
                        if (!string.IsNullOrEmpty(nestingname))
                            vm = vmroot.ViewModelClass.ViewModel.AllViewModelClasses[nestingname];
                        foreach (var vmc1 in vm.Columns)
                        {
                            // Admin detail associations and pick-list columns are left out of the
                            // headers; the remaining column names, in order, form the first row
                            // passed to the import.
                            if ((vmc1.DetailAssociation != null) && (vmc1.DetailAssociation.IsAdmin))
                                continue; //importing viewmodels is not covered here
                            if (vmc1.PickListForColumn != null)
                                continue; //will bug out query
                            headers.Add(vmc1.Name);
                        }
                        datarows.Insert(0, headers.ToArray());
                        var importClassName = vmname;
                        if (!string.IsNullOrEmpty(nestingname))
                            importClassName = vmname + "." + nestingname;

                        // Import by key is used only when a key column was given a non-empty
                        // value.
                        Eco.ViewModel.Runtime.ImportTabSeperated.ImportTabSep(datarows, importClassName, keystring != "", keystring, optionalfilter, rmes, cacheLookups, vmc.ViewModelClass.ViewModel.GetIExternalVariableList());
                    }
                }
                Logging(GetTagForLogging() + "SQLImport done");
                
            }
            catch (Exception exc)
            {
                var msg = "Error during SQLImport" + exc.Message;
                if (exc.InnerException != null)
                    msg += " " + exc.InnerException.Message;
                Logging(GetTagForLogging() + msg);
                throw;
            }
        }

        /// <summary>
        /// Returns a new, unopened SqlClient connection; the caller sets the connection string,
        /// opens it and disposes it through using.
        /// </summary>
        private DbConnection GetExtDBConnection(bool useODBC)
        {
            return new Microsoft.Data.SqlClient.SqlConnection();
        }
        /// <summary>
        /// Columns are read in order, so connectionstring and commandtimeout must come before a
        /// data column to apply to it. Each detail column whose name starts with "data" is exported
        /// in turn, and when none qualifies a warning is logged instead.
        /// </summary>
        private void DoSQLExportAction(VMClass vmc, DatabaseIdentity dbid, ref string info)
        {
            String connectionstring = "";
            VMManyAssociation Nesting = null;
            bool executed = false;
            bool useODBC = false;
            int commandtimeout = 30;
            foreach (var vmcAttr in vmc.VMClassDescriptor.ViewModelClass.Columns)
            {
                if (!vmcAttr.IsAction)
                {
                    var name = vmcAttr.Name.ToLower();
                    if ((name == "connectionstring") && (vmc[vmcAttr.Name] is VMNativeTypeAttribute))
                        connectionstring = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;

                    if ((name == "connectionstringodbc") && (vmc[vmcAttr.Name] is VMNativeTypeAttribute))
                    {
                        useODBC = true;
                        connectionstring = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                    }
                    if ((name == "commandtimeout") && (vmc[vmcAttr.Name] is VMNativeTypeAttribute))
                    {
                        if ((vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value is Int32)
                            commandtimeout = (Int32)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                    }

                    if ((name.StartsWith("data")) && (vmcAttr.DetailAssociation != null) && (vmc[vmcAttr.Name] is VMManyAssociation) && (connectionstring != ""))
                    {
                        Nesting = vmc[vmcAttr.Name] as VMManyAssociation;
                        HandleSQLExportForThisData(connectionstring, Nesting, vmcAttr, useODBC, commandtimeout);
                        executed = true;
                    }
                }
            }

            if (!executed)
            {
                Logging(GetTagForLogging() + "WARNING SQLExportAction not performed must find connectionstring(or connectionstringodbc) and nesting starting with 'data'");
            }
        }

        /// <summary>
        /// Reads the three query columns of the detail class by exact lowercase name; every other
        /// detail column becomes a SQL parameter. If any query column or the connection is missing,
        /// it logs and throws, which fails the whole action run.
        /// </summary>
        private void HandleSQLExportForThisData(string connectionstring, VMManyAssociation datanesting, ViewModelColumn vc, bool useODBC, int commandtimeout)
        {
            bool haveQueryForInsert = false;
            bool haveQueryForUpdate = false;
            bool haveQueryForSelectCount = false;
            String queryForInsert = "";
            String queryForUpdate = "";
            String queryForSelectCount = "";
            List<String> vmcolumntodefaultstring = new List<string>();
            foreach (var vmcAttr in vc.DetailAssociation.Columns)
            {               
                var name = vmcAttr.Name.ToLower();
                if (name == "queryforinsert")
                {
                    haveQueryForInsert = true;
                    queryForInsert = vmcAttr.Name;
                }
                else
                if (name == "queryforupdate")
                {
                    haveQueryForUpdate = true;
                    queryForUpdate = vmcAttr.Name;
                }
                else
                if (name == "queryforselectcount")
                {
                    haveQueryForSelectCount = true;
                    queryForSelectCount = vmcAttr.Name;
                }
                else
                {
                    vmcolumntodefaultstring.Add(vmcAttr.Name);
                }
            }

            if (string.IsNullOrEmpty(connectionstring) || (datanesting == null) || (haveQueryForInsert == false) || (haveQueryForUpdate == false) || (haveQueryForSelectCount == false))
            {
                var info = "SQLExport requires 'connectionstring' on root, 'data' as a Nesting that contains the datarow(s) to insert or update and on data - 'queryforinsert','queryforupdate' and 'queryforselectcount' as attributes (if queryforselectcount returns 0 the queryforinsert is used, else update)";
                Logging(GetTagForLogging() + info);
                throw new Exception(GetTagForLogging() + info);
            }
            Logging(GetTagForLogging() + "SQLExport " + connectionstring.Substring(0, Math.Min(15, connectionstring.Length)) + "..." + " - will try and update " + datanesting.Count + " rows");
            var query = "";
            try
            {
                using (var connection = GetExtDBConnection(useODBC))
                {
                    
                    connection.ConnectionString = connectionstring;
                    connection.Open();

                    var trans = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                    string thisQuery = "";
                    try
                    {
                        int counter = 0;
                        int counterinsert = 0;
                        int counterupdate = 0;
                        // For each row, every enabled action of the row runs first, then the count
                        // query decides: 0 means insert and anything else means update. All rows
                        // share one database transaction, so one failing row rolls back every row.
                        foreach (VMClass row in datanesting)
                        {
                            foreach (var vmcAttr in row.ViewModelClass.Columns)
                            {
                                if (vmcAttr.IsAction)
                                        if (row.CanExecuteNamedAction(vmcAttr.RuntimeName, true))
                                        row.ExecuteNamedAction(vmcAttr.RuntimeName);
                            }

                            counter ++;
                            var cinsert = GetExtDBCommand((row[queryForSelectCount] as VMNativeTypeAttribute).Value as string, connection, trans,commandtimeout);
                            query = cinsert.CommandText;
                            CheckAndPopulateSqlParameters(cinsert, row, vmcolumntodefaultstring);
                            // The scalar result is unboxed as int, so the count query must return
                            // an int value.
                            var res = (int)cinsert.ExecuteScalar();
                            if (res == 0)
                            {
                                thisQuery = (row[queryForInsert] as VMNativeTypeAttribute).Value as string;
                                var c = GetExtDBCommand(thisQuery, connection, trans,commandtimeout);
                                query = c.CommandText;
                                CheckAndPopulateSqlParameters(c, row, vmcolumntodefaultstring);
                                counterinsert += c.ExecuteNonQuery();
                            }
                            else
                            {
                                thisQuery = (row[queryForUpdate] as VMNativeTypeAttribute).Value as string;
                                var cupdate = GetExtDBCommand(thisQuery, connection, trans,commandtimeout);
                                query = cupdate.CommandText;
                                CheckAndPopulateSqlParameters(cupdate, row, vmcolumntodefaultstring);
                                counterupdate += cupdate.ExecuteNonQuery();
                            }
                        }
                        trans.Commit();
                        Logging(GetTagForLogging() + "SQLExport #Rows in QueryResult " + counter + " , effected inserts " + counterinsert + ", effected updates " + counterupdate);
                    }
                    catch (Exception exc)
                    {
                        Logging(GetTagForLogging() + "SQLExport ROLLBACK " + thisQuery + " " + exc.Message);
                        trans.Rollback();
                        throw;
                    }
                }
                Logging(GetTagForLogging() + "SQLExport done " + vc.Name);
            }
            catch (Exception exc)
            {
                Logging(GetTagForLogging() + "Error during SQLExport" + exc.Message + "\r\n" + query);
                throw;
            }
        }

        /// <summary>
        /// Builds a SqlClient command with the given timeout, enlisted in trans when one is passed;
        /// any other connection type throws.
        /// </summary>
        private DbCommand GetExtDBCommand(string query, DbConnection connection, DbTransaction trans, int commandtimeout)
        {
            if (trans != null)
            {
                if (connection is Microsoft.Data.SqlClient.SqlConnection)
                    return new Microsoft.Data.SqlClient.SqlCommand(query, connection as Microsoft.Data.SqlClient.SqlConnection, trans as Microsoft.Data.SqlClient.SqlTransaction) { CommandTimeout = commandtimeout};
            }
            else
            {
                if (connection is Microsoft.Data.SqlClient.SqlConnection)
                    return new Microsoft.Data.SqlClient.SqlCommand(query, connection as Microsoft.Data.SqlClient.SqlConnection) { CommandTimeout = commandtimeout };
            }
            throw new Exception("missing dbconnection");
        }

        /// <summary>
        /// Adds one parameter for each listed name that exists on the row as a native attribute;
        /// names not found are skipped. Object references become an empty string, infinite or NaN
        /// doubles become DBNull, and null becomes DBNull. A failure is logged with the parameter
        /// name and rethrown.
        /// </summary>
        private void CheckAndPopulateSqlParameters(DbCommand command, VMClass row, List<String> parameters)
        {
            var paramInCase = "";
            try
            {
                foreach (String par in parameters)
                {                    
                    VMAbstractMember vmpar;                    
                    if (row.AsDictionary.TryGetValue(par, out vmpar) && (vmpar is VMNativeTypeAttribute))
                    {
                        paramInCase = par;
                        DbParameter dbPar;
                        if (command is Microsoft.Data.SqlClient.SqlCommand)
                            dbPar = new Microsoft.Data.SqlClient.SqlParameter();
                        else
                            throw new Exception("Unknown command type");
                        dbPar.ParameterName = par;
                        command.Parameters.Add(dbPar);

                        object val = (vmpar as VMNativeTypeAttribute).Value;
                        if (val is IEcoObject)
                            val = "";

                        if (val is Double)
                        { 
                            //http://stackoverflow.com/questions/1026019/how-to-create-sqlparameter-for-nan-value
                            if ((Double.IsInfinity((Double)val)) || (Double.IsNaN((Double)val)))
                                    val = System.DBNull.Value;
                        }

                        dbPar.Value = val;
                        if (dbPar.Value == null) dbPar.Value = System.DBNull.Value;
                    }
                }
            }
            catch (Exception exc1)
            {
                Logging(GetTagForLogging() + "Error during CheckAndPopulateSqlParameters Assign Parameter " + paramInCase + " " + exc1.Message + "\r\n");
                throw;
            }
        }

        /// <summary>
        /// Records every non-action column starting with "kpi" whose expression type conforms to
        /// Int32. Each value goes to OnKPICreate with the database identity, class descriptor name,
        /// column name and local time, and null or non-integer columns are noted in info instead.
        /// </summary>
        private void DoKPIAction(VMClass vmc, DatabaseIdentity dbid, ref string info)
        {
            var intclass = EcoServiceHelper.GetTypeSystemService(vmc.Element).TypeSystem.GetClassifierByType(typeof(Int32));
            foreach (var vmcAttr in vmc.VMClassDescriptor.ViewModelClass.Columns)
            {
                string name = vmcAttr.Name.ToLower();
                if ((name.StartsWith("kpi")) && (!vmcAttr.IsAction))
                {
                    //check if datatype res is Int32
                    if ((vmcAttr.ExpressionResultType != null) && (vmcAttr.ExpressionResultType.ConformsTo(intclass)) && (vmc[vmcAttr.Name] is VMNativeTypeAttribute))
                    {
                        var at = (vmc[vmcAttr.Name] as VMNativeTypeAttribute);
                        if (at.Value != null)
                        {
                            RecordKPIValue(dbid.ToString(), vmc.VMClassDescriptor.Name, vmcAttr.Name, (Int32)at.Value, DateTime.Now);
                            info += "\r\nKPI Recorded  " + dbid.ToString() + "." + vmc.VMClassDescriptor.Name + "." + vmcAttr.Name + " value:" + at.Value.ToString();
                        }
                        else
                            info += "\r\nKPI NOT Recorded  due to null result " + dbid.ToString() + "." + vmc.VMClassDescriptor.Name + "." + vmcAttr.Name;
                    }
                    else
                    {
                        info += "\r\nColumn named " + name + " is NOT a valid KPI, Expression must give an integer result";
                    }

                }
            }
        }

        private void RecordKPIValue(string kpisys, string kpigroup, string kpiname, Int32 value, DateTime time)
        {

            if (OnKPICreate != null)
            {
                var args = new KPICreateArgs();
                args.Time = time;
                args.Value = value;
                args.DatabaseIdentity = kpisys;
                args.GroupName = kpigroup;
                args.Name = kpiname;
                OnKPICreate(this,args);
            }
        }

        /// <summary>
        /// Strips the postfix from column names, so with postfix "b" the column "filenameb" matches
        /// "filename". A filedata column switches from saving the view model as XML to saving that
        /// column's content. A missing path or filename logs and returns without failing.
        /// </summary>
        private void DoSaveFileAction(VMClass vmc, DatabaseIdentity dbid, ref string info, string postfix)
        {
            String filename = "";
            String path = "";
            String xslt = "";
            Object filedata = null;
            bool gotfiledata = false;
            foreach (var vmcAttr in vmc.VMClassDescriptor.ViewModelClass.Columns)
            {
                string name = vmcAttr.Name.ToLower();
                if (!string.IsNullOrEmpty(postfix) && name.EndsWith(postfix))
                    name = name.Substring(0, name.Length - postfix.Length);
                if (name == "filename")
                    filename = (String)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                if (name == "path")
                    path = (String)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                if (name == "xslt")
                    xslt = (String)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                if (name == "filedata")
                {
                    gotfiledata = true;
                    filedata = (vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                }
            }

            if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(path))
            {
                Logging(GetTagForLogging() + "Saving file requires path and filename as attributes on root class ");
                return;
            }

            var loginfo = "Will save ViewModel as XML." ;
            if (gotfiledata)
                loginfo = "Will save content from filedata column.";

            // Invalid characters become '-'. Directory separators are valid in the path but
            // invalid in the filename, so "a/b.xml" as a filename becomes "a-b.xml".
            foreach (char a in Path.GetInvalidPathChars()) path = path.Replace(a, '-');
            foreach (char a in Path.GetInvalidFileNameChars()) filename = filename.Replace(a, '-');
            Logging(GetTagForLogging() + loginfo+" Saving file to " + path + System.IO.Path.DirectorySeparatorChar + filename);

            try
            {
                if (!gotfiledata)
                {
                    DoSaveFileActionVMAsXML(vmc, filename, path, xslt);
                }
                else
                {
                    DoSaveFileActionWithFileData(filename, path,filedata);
                }

                Logging(GetTagForLogging() + "File saved");
            }
            catch (Exception exc)
            {
                Logging(GetTagForLogging() + "Error during SaveFile " + path + System.IO.Path.DirectorySeparatorChar + filename + " " + exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Creates the directory if needed; byte arrays are written as bytes and strings as text,
        /// and data of any other type writes no file.
        /// </summary>
        private static void DoSaveFileActionWithFileData(string filename, string path, object filedata)
        {
            Directory.CreateDirectory(path);
            var filenamenpath = path + System.IO.Path.DirectorySeparatorChar + filename;
            if (filedata is byte[])
            {
                System.IO.File.WriteAllBytes(filenamenpath, filedata as byte[]);
            }
            else
            if (filedata is string)
            {
                System.IO.File.WriteAllText(filenamenpath, filedata as string);
            }
        }

        /// <summary>
        /// Serializes the view model content to XML; with XSLT text the transform output is
        /// streamed into the file, otherwise indented XML is written.
        /// </summary>
        private void DoSaveFileActionVMAsXML(VMClass vmc, string filename, string path, string xslttext)
        {
            //Serialize the result to XML file.
            Dictionary<string, string> mapEcoIdRenameToOriginalEcoId;
            var xml = ViewModelXMLUtils.GetDataAsXml(vmc.ViewModelClass.ViewModel.EcoSpace, vmc.Content as IEcoObject, vmc.ViewModelClass.ViewModel.GetIExternalVariableList(), vmc.ViewModelClass.Name, out mapEcoIdRenameToOriginalEcoId);
            if (!string.IsNullOrEmpty(xslttext))
            {
                // Create truncates an existing file, so no old bytes remain at the end.
                using (Stream outstream = File.Create(path + System.IO.Path.DirectorySeparatorChar + filename))
                {
                    XslCompiledTransform xslt = new XslCompiledTransform();
                    xslt.Load(XmlReader.Create(new StringReader(xslttext)));

                    Logging(GetTagForLogging() + "Applying XSLT Transform");

                    xslt.Transform(xml.CreateReader(), null, outstream);
                    Logging(GetTagForLogging() + "XSLT Transform applied, File saved");
                }
            }
            else
            {
                // CheckCharacters is off, so characters that are not valid in XML are written
                // instead of throwing; CloseOutput makes Close release the file.
                XmlWriter xmlout = XmlWriter.Create(path + System.IO.Path.DirectorySeparatorChar + filename, new XmlWriterSettings() { Async = false, CheckCharacters = false, CloseOutput = true, NewLineOnAttributes = true, Indent = true, IndentChars = "  " });
                xml.Save(xmlout);
                xmlout.Flush();
                xmlout.Close();
            }
        }

        /// <summary>
        /// Does nothing without a subscriber. Columns are matched by exact lowercase name and cast
        /// to string, attachments is taken as a many-association, and fields with no matching
        /// column are left unset in the settings.
        /// </summary>
        void DoEmailAction(VMClass vmc, DatabaseIdentity dbid, ref string info)
        {
            if (OnSendEmail != null)
            {
                var mailargs = new EmailArgs();
                var settings = new EmailSettings();
                mailargs.EmailSettings = settings;
                foreach (var vmcAttr in vmc.VMClassDescriptor.ViewModelClass.Columns)
                {
                    string name = vmcAttr.Name.ToLower();
                    if (name == "to")
                        settings.To = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                    else
                    if (name == "topresentation")
                        settings.ToPresentation = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                    else
                    if (name == "from")
                        settings.From = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                    else
                    if (name == "bcc")
                        settings.Bcc = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                    else
                    if (name == "cc")
                        settings.Cc = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                    else
                    if (name == "frompresentation")
                        settings.FromPresentation = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                    else
                    if (name == "body")
                        settings.Body = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                    else
                    if (name == "subject")
                        settings.Subject = (string)(vmc[vmcAttr.Name] as VMNativeTypeAttribute).Value;
                    else
                    if (name == "attachments")
                        settings.Attachments = (vmc[vmcAttr.Name] as VMManyAssociation);
                }
                OnSendEmail(this, mailargs);
            }
        }

        /// <summary>
        /// Compares every source variable with every target variable; a pair with equal name and
        /// equal static type name has its value assigned from source to target, and unmatched
        /// targets are left unchanged.
        /// </summary>
        public static void MergeVariablesBasedOnNameFromFirstToSecond(IModifiableVariableList sourcelist, IExternalVariableList targetlist)
        {
            foreach (IExternalVariable sl in sourcelist)
            {
                foreach (IExternalVariable tl in targetlist)
                {
                    if ((sl.Name == tl.Name) && ((sl.StaticUmlType).Name == (tl.StaticUmlType).Name))
                        tl.Element.Assign(sl.Element);
                }
            }
        }

        /// <summary>
        /// Attached to OnSelfVMSearch by the internal action runner, so a search requested by the
        /// view model itself runs as a seek.
        /// </summary>
        void ViewModel_OnSelfVMSearch(object sender, EventArgs e)
        {
            DoSeekAction(sender as ViewModel);
        }

        /// <summary>
        /// The fetch limit comes from the MaxFetch tagged value, and -1 becomes 100; the search
        /// runs against the view model's current element.
        /// </summary>
        private void DoSeekAction(ViewModel sender)
        {
            ViewModel vmc = sender;
            int totalCount = 0;
            var result = new List<object>();
            List<ViewModelClass> vmcs;
            var max = vmc.GetMaxFetch();
            if (max == -1) max = 100;
            Logging(GetTagForLogging() + " THIS IS A SEEK ACTION; limit " + max + " use tagged value MaxFetch on ActionColumn to change");
            SearchLogic.ExecuteSearch(vmc.EcoServiceProvider, vmc, (vmc.GetElement() as IObject), ref totalCount, ref result, out vmcs, max,false);
        }

    }
}
