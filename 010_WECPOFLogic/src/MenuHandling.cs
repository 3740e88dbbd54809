/*
 * Builds WPF main menus and context menus from action definitions held by an actions runtime,
 * binds each action to a routed command on an anchor element, and runs the action when that
 * command fires. GetMenuList turns a sorted flat action list into a MenuList tree keyed by
 * slash-separated submenu group paths, and DoMenuItems walks that tree to create menu items,
 * separators, command bindings and key bindings. CommandCanExecute evaluates each action's enable
 * state and caches it in the command, while CommandExecute goes through the ExecuteAction
 * overloads. Those overloads resolve the target object, ask for confirmation, handle built-in
 * framework actions, or open a view model window and evaluate its expressions. A two-second timer
 * started by InitMainMenu splits undo blocks and polls server state, the current window
 * environment is swapped on a stack during modal windows, and CleanAndFree drops the EcoSpace,
 * menu and timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Eco.Handles;
using System.Windows.Input;
using Eco.ObjectRepresentation;
using Eco.Actions.Runtime;
using System.Windows.Controls;
using Eco.ViewModel.Runtime;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Automation.Provider;
using Eco.UmlRt;
using Eco.Services;
using System.Globalization;

namespace WECPOFLogic
{
    public class MenuHandling
    {
        /// <summary>
        /// Its modal OK, undo and exit enable delegates are pointed at this instance's private
        /// methods in the constructor.
        /// </summary>
        IGlobalActionAndAccessGroupService _globalActionAndAccessGroupService;
        EcoSpace _es;
        IWECPOFWindowEnvironment _winenv;
        IWECPOFWinFactory _wECPOFWinFactory;
        System.Windows.Controls.Menu _mainMenu;
        System.Windows.Controls.MenuItem _skinsMenu;
        /// <summary>
        /// Created anew on every InitMainMenu call; each tick runs CheckOnAutoRefresh and may close
        /// the current undo block.
        /// </summary>
        DispatcherTimer _timerUndo;
        /// <summary>
        /// Version id last reported by the server. Zero means none has been seen yet, and while it
        /// is zero a failed poll does not show the lost-network warning.
        /// </summary>
        int _lasttimewecheckedversionid = 0;
        /// <summary>
        /// Stack of the environments that were current before each modal window;
        /// EnterModalityWithNewWinEnv pushes and LeaveModality pops in last-in-first-out order.
        /// </summary>
        List<IWECPOFWindowEnvironment> _listofwinEnvs = new List<IWECPOFWindowEnvironment>();
        /// <summary>
        /// Created lazily on the first lost connection and appended to the main menu; later it is
        /// hidden by collapsing it, not removed.
        /// </summary>
        System.Windows.Controls.MenuItem _adminMessageMI = null;


        public MenuHandling(EcoSpace es)
        {
            _es = es;

      
            // The document service is optional; without it, documents and downloads are simply
            // never opened from here.
            Eco.Services.IOpenDocumentService docserv = Eco.Services.EcoServiceHelper.GetEcoService<Eco.Services.IOpenDocumentService>(es);
            if (docserv != null)
            {
                //should be enough to have it here in the constructor, since it is only using one constructor 
                //it should be enough to make it here and not in each winenv separately.
                docserv.OnOpenDocument += docserv_OnOpenDocument;

                docserv.OnInitiateUserDownloadOfData += Docserv_OnInitiateUserDownloadOfData;
            }

            // Unlike the document service, this service is used without a null check, so the
            // EcoSpace must provide it.
            _globalActionAndAccessGroupService = es.GetEcoService<IGlobalActionAndAccessGroupService>();
            _globalActionAndAccessGroupService.IsModalOkEnabled = EnableModalOk;
            _globalActionAndAccessGroupService.IsUndoEnabled = IsUndoEnabled;
            _globalActionAndAccessGroupService.IsExitEnabled = IsExitEnabled;
        }

        private void Docserv_OnInitiateUserDownloadOfData(object sender, Eco.Services.OnInitiateUserDownloadOfDataArgs e)
        {
            // The event may arrive off the UI thread, and opening the file or showing a message
            // box must happen on the main thread. A download has no root object, view model or
            // report directory and is never marked as failed.
            Eco.Services.EcoServiceHelper.GetEcoService<Eco.Services.IAsyncSupportService>(_es).DispatchTaskToMainThread(
                delegate ()
                {
                    OpenAndShowOpenDocumentReport(null, "", e.Filedata, e.Filename, "", false, "");

                });
        }

        //You'll know that you have to clean up the delegates by the fact that garbage collection doesn't work 
        //when an EcoSpace has not been thrown away. If your memory grows in an endless fashion then this is a 
        //strong indication that you have forgotten to clean up. 
        public void CleanAndFree()
        {
            // Once _es is null, the timer tick, CommandExecute and CommandCanExecute all check it
            // first and do nothing, so later UI events on this instance become no-ops.
            _es = null;
            _mainMenu = null;
            if (_timerUndo != null)
            {
                // Disabling stops further ticks before the reference is dropped.
                _timerUndo.IsEnabled = false;
                _timerUndo = null;
            }
            _wECPOFWinFactory = null;
            _winenv = null;

        }

        void docserv_OnOpenDocument(object sender, Eco.Services.OpenDocumentArgs e)
        {
            // A tab-based environment may claim the document for its own batch handling, in which
            // case nothing else is done here.
            if (_winenv is WECPOFTabBased && (_winenv as WECPOFTabBased).CheckIfHandledBySysDocBatch(e))
            {

            }
            else
            {

                // Handled on the main thread for the same reason as downloads: the report is
                // written, then handed to a handler or launched.
                Eco.Services.EcoServiceHelper.GetEcoService<Eco.Services.IAsyncSupportService>(_es).DispatchTaskToMainThread(
                    delegate()
                    {
                        OpenAndShowOpenDocumentReport(e.Root, e.ViewModelName,e.OpenDocumentData, e.Reportname,e.ReportDirectoryName, e.Failed, e.InfoOnFailed);

                    });
            }
        }

        /// <summary>
        /// When at least one handler is attached, it receives the written file path and the failure
        /// info, and the file is not launched through the shell.
        /// </summary>
        public event EventHandler<HandleReportChoicesArgs> OnHandleReportChoices;

        void OpenAndShowOpenDocumentReport(IObject root, string viewModelName, byte[] openDocumentData, string reportname, string reportDirectoryName, bool failed, string infoOnFailed)
        {
            // Replaces path and angle-bracket characters so the report name can serve as a plain
            // file name in the temp folder; for example "Sales/Q1:Totals" becomes
            // "Sales-Q1-Totals".
            reportname = reportname.Replace('/', '-').Replace('\\', '-').Replace(':', '-').Replace('<', '-').Replace('>', '-');

            string fileDest =System.IO.Path.GetTempPath()+reportname;
            int index = 0;
            // An older copy with the same name is deleted first. If deleting throws, for example
            // because the file is still open in a viewer, a counter and the extension are appended
            // and the loop tries the new name. For example, a locked temp\r.pdf becomes
            // temp\r.pdf1.pdf, and if that is also locked it becomes temp\r.pdf1.pdf2.pdf. The
            // loop stops once the path no longer exists.
            while (File.Exists(fileDest))
            {
                try
                {
                    File.Delete(fileDest);
                }
                catch
                {
                    index++;
                    string ext = System.IO.Path.GetExtension(fileDest);
                    fileDest = fileDest+index.ToString() + ext;
                }
            }

            try
            {
                // A failed request writes no file, but a handler is still called so it can show
                // InfoOnFailed.
                if (!failed)
                    File.WriteAllBytes(fileDest, openDocumentData);
                if (OnHandleReportChoices != null)
                {
                    OnHandleReportChoices(this,new HandleReportChoicesArgs()
                    {
                        ReportFileName = fileDest,
                        Root = root,
                        ViewModelName = viewModelName,
                        ReportDirectoryName = reportDirectoryName,
                        Failed = failed, InfoOnFailed = infoOnFailed
                    });
                }
                else
                {
                    System.Diagnostics.ProcessStartInfo procStartInfo = new ProcessStartInfo(fileDest);
                    // Shell execution makes the operating system open the file with whatever
                    // application is associated with its extension.
                    procStartInfo.UseShellExecute = true;
                    Process.Start(procStartInfo);
                }



            }
            catch (Exception eo1)
            {
                // Write and launch errors are shown to the user rather than thrown, because this
                // runs inside a dispatched delegate.
                MessageBox.Show("Error in OpenAndShowOpenDocumentReport:" + eo1.Message);
            }
        }


        public EcoSpace EcoSpace
        {
            get { return _es; }
        }

        public System.Windows.Controls.MenuItem SkinsMenu
        {
            get { return _skinsMenu; }
        }

        public void InitMainMenu(System.Windows.Controls.Menu MainMenu, IWECPOFWindowEnvironment winenv, IWECPOFWinFactory wECPOFWinFactory, FrameworkElement commandAnchor)
        {
            // Convenience overload: undo timer on, no skins menu.
            InitMainMenu(MainMenu, winenv, wECPOFWinFactory, commandAnchor, true, false);
        }

        /// <summary>
        /// Must be set before InitMainMenu; when it is non-empty, that target group is installed
        /// into the runtime for this EcoSpace type before the global actions are read.
        /// </summary>
        public String GlobalTargetGroup { get; set; } = null;
        /// <summary>
        /// The main menu may be null. The global actions are then still turned into commands and
        /// key bindings on commandAnchor, but no menu items are shown. commandAnchor itself must be
        /// non-null, because every action's CommandBinding is added to it.
        /// </summary>
        public void InitMainMenu(System.Windows.Controls.Menu MainMenu, IWECPOFWindowEnvironment winenv, IWECPOFWinFactory wECPOFWinFactory, FrameworkElement commandAnchor, bool enableUndoTimer, bool addSkinsMenu)
        {
            _winenv = winenv;
            _wECPOFWinFactory = wECPOFWinFactory;
            _mainMenu = MainMenu;
            if (_mainMenu != null)
            {
                _mainMenu.SetResourceReference(FrameworkElement.StyleProperty, "WECPOFMenuStyle");
            }
            // There is no actions runtime registered for this EcoSpace type, so there is nothing
            // to build menus from.
            if (GetActionsRuntime() == null)
                throw new Exception("No ActionsRuntime - did you call ViewModelDefinitionsInApplication.Init?\r\nOr maybe your Actions.actions file does not have build action 'Embedd as resource'");

            if (!String.IsNullOrEmpty(GlobalTargetGroup)&&EcoSpace!=null)
                GetActionsRuntime().InstallTargetGroup(EcoSpace.GetType(), GlobalTargetGroup);

            // Sorts the runtime's own list in place. The tree is then built in this order, so the
            // order of the menu items follows CompareAA.
            GetActionsRuntime().GlobalActions.Sort(AbstractActionRuntime.CompareAA);
            GlobalActionRuntime[] a = GetActionsRuntime().GlobalActions.ToArray();
            System.Windows.Controls.ItemCollection mi1 = null;
            if (_mainMenu != null)
                mi1 = _mainMenu.Items;
            MenuList haveread;
            // Global actions get no view model class, so their enable state and labels are
            // computed without a current object.
            haveread = GetMenuList(a, mi1, commandAnchor);


            // The skins menu is built by the window environment and styled like the other items;
            // only its direct children get the item style.
            if (_mainMenu != null & addSkinsMenu)
            {

                _skinsMenu = new System.Windows.Controls.MenuItem { Name = "Styles", Header = WECPOFWindowEnvironment.Content_Styles_Menu };
                if (addSkinsMenu)
                    MainMenu.Items.Add(_skinsMenu);

                winenv.BuildSkinsMenu(_skinsMenu);

                SetMenuStyle(_skinsMenu);

                foreach (System.Windows.Controls.MenuItem item in _skinsMenu.Items)
                    SetMenuStyle(item);
                
            }
            // Only top-level items get the handler, which refreshes bindings whenever one of their
            // drop-downs opens.
            if (_mainMenu != null)
                foreach (var menuchild in MainMenu.Items)
                {
                    if (menuchild is System.Windows.Controls.MenuItem)
                        (menuchild as System.Windows.Controls.MenuItem).SubmenuOpened += mi_SubmenuOpened;
                }

            //moved undo behavior here instead of in EcoSpaceInteractionServices, it's more centralized and can also work in other places then our own apps
            _timerUndo = new DispatcherTimer();
            // Two seconds is the granularity of undo: edits made between ticks end up in the same
            // undo block.
            _timerUndo.Interval = TimeSpan.FromMilliseconds(2000);
            _timerUndo.Tick -= _timerUndo_Tick;
            _timerUndo.Tick += _timerUndo_Tick;

            // The timer exists even when it is disabled, so CleanAndFree can always stop it.
            _timerUndo.IsEnabled = enableUndoTimer;
            // IsMainMenu distinguishes this call from the context-menu population, which raises
            // the same event.
            if (OnAfterMenuPopulate != null)
                OnAfterMenuPopulate(this, new AfterMenuPopulateArgs() { IsMainMenu = true, Menu = MainMenu }); 
        }

        void mi_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // SubmenuOpened bubbles up from nested submenus, so only drop-downs directly under the
            // main menu trigger ApplyAllBindings on the current environment. The item is then
            // reopened after the bindings are refreshed.
            if ((e.OriginalSource as System.Windows.Controls.MenuItem).Parent == _mainMenu)
            {
                _winenv.ApplyAllBindings();
                (sender as System.Windows.Controls.MenuItem).IsSubmenuOpen = true;
            }
        }
        


        /// <summary>
        /// Marks the current tab screen's view model as blocked, pushes the current environment and
        /// makes the modal window's environment current, so that later ExecuteAction calls target
        /// the modal window. Each call must be matched by one LeaveModality.
        /// </summary>
        public void EnterModalityWithNewWinEnv(IWECPOFWindowEnvironment winenv)
        {
            if (_winenv.CurrentWindow() is WECPOFTabBasedScreen)
                (_winenv.CurrentWindow() as WECPOFTabBasedScreen).ViewModelUC.ViewModel.BlockedByModal = true;
            _listofwinEnvs.Add(_winenv);
            _winenv = winenv;
        }

        public void LeaveModality()
        {
            // Restores the most recently pushed environment and unblocks its screen. With an empty
            // stack, the index -1 makes List throw ArgumentOutOfRangeException.
            _winenv = _listofwinEnvs[_listofwinEnvs.Count - 1];
            _listofwinEnvs.RemoveAt(_listofwinEnvs.Count - 1);
            if (_winenv.CurrentWindow() is WECPOFTabBasedScreen)
                (_winenv.CurrentWindow() as WECPOFTabBasedScreen).ViewModelUC.ViewModel.BlockedByModal = false;
        }
        public IWECPOFWindowEnvironment CurrentWinEnv
        {
            get { return _winenv; }
        }

        internal ActionsRuntime GetActionsRuntime()
        {
            // After CleanAndFree, a null type is passed to the lookup.
            Type es = null;
            if (_es != null)
                es = _es.GetType();
            return ViewModelDefinitionsInApplication.GetActionsRuntime(es);
        }

        void _timerUndo_Tick(object sender, EventArgs e)
        {
            // Does nothing once the EcoSpace is freed or inactive.
            if (_es != null && _es.Active)
            {
                CheckOnAutoRefresh();
                Eco.Services.IUndoService us = _es.GetEcoService<Eco.Services.IUndoService>();
                // Starts a fresh block only when the top block already holds changes and no
                // transaction is open, so further edits form a separate undo step instead of
                // growing the old one.
                if (!us.IsInTransaction && us.UndoList.TopBlock != null && us.UndoList.TopBlock.ContainsChanges)
                {
                    try
                    {
                        us.StartUndoBlock(us.GetUniqueBlockName("propertychanges"));
                        Trace.WriteLine("Timer propertychanges undoblock MenuHandling ");
                    }
                    catch (Exception eo1)
                    {
                        // An InvalidOperationException from starting the block is ignored until
                        // the next tick; any other exception is rethrown to the dispatcher.
                        if (eo1 is InvalidOperationException)
                        {
                        }
                        else
                            throw;
                    }
                }
            }

        }


        private void CheckOnAutoRefresh()
        {
            // SafeGetServiceProvider may yield null, for example after CleanAndFree, and then
            // there is nothing to poll.
            var es =Eco.Services.EcoServiceHelper.SafeGetServiceProvider(EcoSpace);
            if (es == null)
                return;

            // Only applications that register a realtime subscriber service take part in
            // auto-refresh; others skip it every tick.
            NorviRen.Net.Http.IRealtimeStateSubscriberService realtimeSubscriber = Eco.Services.EcoServiceHelper.GetEcoService<NorviRen.Net.Http.IRealtimeStateSubscriberService>(es);
            if (realtimeSubscriber != null)
            {
                try
                {
                    string strippedCatalog;
                    int versionId;
                    DateTime ts;
                    DateTime ts2;
                    realtimeSubscriber.GetAllIsWellInfoSentByServer(out strippedCatalog, out versionId, out ts,out ts2);
                    // Any successful read means the connection works, so a visible warning is
                    // hidden.
                    LostNetworkWarning(false);
                    // A changed version id means the server data moved on. For example, if the
                    // stored id is 0 and the server reports 17, the id 17 is stored and a refresh
                    // runs; a next tick that also reports 17 refreshes only if the timestamp
                    // condition holds.
                    if (versionId != _lasttimewecheckedversionid || (ts.AddSeconds(20))<DateTime.Today)
                    {
                        _lasttimewecheckedversionid = versionId;

                        Eco.Services.IPersistenceService ps = Eco.Services.EcoServiceHelper.GetPersistenceService(es);
                        // Periodic refresh is attempted only when the persistence layer supports
                        // sync.
                        if (ps.SupportsSync)
                            ps.RefreshSafePeriodic(4);
                    }

                }
                catch (Exception e2)
                {
                    // A poll that fails before any version has been seen does not warn, which
                    // keeps the warning away during start-up.
                    if (_lasttimewecheckedversionid != 0)
                    {
                        LostNetworkWarning(true);
                    }
                }

            }
        }

        private void LostNetworkWarning(bool show)
        {
            // Hiding needs no UI work when the warning item was never created or is already
            // collapsed, so nothing is dispatched then.
            if (!show && (_adminMessageMI==null || _adminMessageMI.Visibility==Visibility.Collapsed))
                return;
            EcoServiceHelper.GetEcoService<IAsyncSupportService>(_es).DispatchTaskToMainThread(delegate { 

            // Checked again inside the delegate, because CleanAndFree may have cleared these
            // fields between dispatching and running.
            if (_es==null || _mainMenu == null)
            {
            }
            else
            if (show)
            {
                if (_adminMessageMI == null)
                {

                    // Created once, appended at the end of the main menu and given a pink
                    // background to stand out.
                    _adminMessageMI = new System.Windows.Controls.MenuItem();
                    _mainMenu.Items.Add(_adminMessageMI);


                    _adminMessageMI.Background = new SolidColorBrush(Colors.Pink);
                }
                // The header is rebuilt each time the warning is shown.
                StackPanel sp = new StackPanel { Orientation = Orientation.Horizontal };
                sp.Children.Add(new TextBlock { Text = "Server connection weak or lost", TextWrapping = TextWrapping.Wrap });

                _adminMessageMI.Header = sp;
            }
            else

            {
                if (_adminMessageMI != null)
                {
                        _adminMessageMI.Visibility = Visibility.Collapsed;
                }
            }

            
        });
        }

        /// <summary>
        /// Runs the action that was captured as ActionInfoToUseOnOk when the modal window was
        /// entered, using the modal window's own EcoSpace and variables together with the root and
        /// variables stored at that time.
        /// </summary>
        public void ExecuteModalOkAction(IWECPOFWin wECPOFWin, ActionInfoToUseOnOk ActionExecuteOnOk)
        {
            EcoSpace env = wECPOFWin.GetEcoSpace();
            ActionModalityHelper.CheckAndPerformActionAfterOk(env, wECPOFWin.GetVariables(), ActionExecuteOnOk.Root, ActionExecuteOnOk.AbstractAction, ActionExecuteOnOk.Variables);
        }

        /// <summary>
        /// Tree node for one menu level. Leaf nodes carry the action; group nodes carry the sort
        /// key and divider tag of the last action whose group path passed through them, because
        /// every pass overwrites them.
        /// </summary>
        internal class MenuList
        {
            internal Dictionary<string, MenuList> Nodes;
            internal AbstractActionRuntime AbstractAction;
            internal string SubMenuGroupSortKey;
            internal string DividerGroupTag;
            internal MenuList()
            {
                Nodes = new Dictionary<string, MenuList>();
            }

            /// <summary>
            /// Walks or creates one node per path segment and returns the dictionary the action
            /// should be added to. For example, "File/Export/" is trimmed to "File/Export", creates
            /// or reuses Nodes["File"], then recurses with "Export" and returns
            /// Nodes["File"].Nodes["Export"].Nodes. An empty or blank path returns this node's own
            /// Nodes, which is the top level.
            /// </summary>
            internal Dictionary<string, MenuList> ResolveSubMenuGroupToMenuList(string s, string sortkey, string dividerGroupTag)
            {
                s = s.Trim();
                if (s.Length > 0 && s[s.Length - 1] == '/')
                    s = s.Substring(0, s.Length - 1);

                if (string.IsNullOrEmpty(s))
                    return Nodes;
                else
                {
                    string[] a = s.Split('/');
                    if (!Nodes.ContainsKey(a[0]))
                    {
                        Nodes.Add(a[0], new MenuList());
                    }
                    Nodes[a[0]].SubMenuGroupSortKey = sortkey;
                    Nodes[a[0]].DividerGroupTag = dividerGroupTag;
                    return Nodes[a[0]].ResolveSubMenuGroupToMenuList(AllButFirst(a), sortkey, dividerGroupTag);

                }

            }

            /// <summary>
            /// Joins every part except the first with '/'. For example, ["File","Export","Pdf"]
            /// gives "Export/Pdf", and a single part gives "".
            /// </summary>
            string AllButFirst(string[] parts)
            {
                bool First = true;
                string To = "";
                foreach (string str in parts)
                {
                    if (!First)
                    {
                        To = To + str + "/";
                    }
                    First = false;
                }
                if (To == "")
                    return "";
                else
                    return To.Substring(0, To.Length - 1);
            }

        }

        /// <summary>
        /// Works in two passes. The first places each action under its group's node, keyed by
        /// presentation text; when that key already exists in the group, the action is skipped. The
        /// second pass creates the top-level items and lets DoMenuItems build everything below
        /// them. The tree is returned, but both callers ignore it.
        /// </summary>
        MenuList GetMenuList(AbstractActionRuntime[] actions, ItemCollection itemcollection, FrameworkElement bindcommandsanchor, ViewModelClass vc=null, string prefixformenugroup = "")
        {
            MenuList root = new MenuList();

            foreach (AbstractActionRuntime aa in actions)
            {
                Dictionary<string, MenuList> menugroup = root.ResolveSubMenuGroupToMenuList(aa.ResolvedAction().SubMenuGroup,aa.ResolvedAction().SubMenuGroupSortKey,aa.ResolvedAction().DividerGroupTag);
                if (!menugroup.ContainsKey(aa.Presentation))
                {
                    menugroup.Add(aa.ResolvedAction().Presentation, new MenuList { AbstractAction = aa });
                }


 
            }
            
            // Top-level items with no action count as divider group "" when deciding where to put
            // separators.
            string lastDividerGroup = "";
            foreach(string key in root.Nodes.Keys)
            {
                AbstractActionRuntime aa = root.Nodes[key].AbstractAction;
                string keyResolved = key;
                // Group headers in context menus get the caller's prefix. For example, prefix
                // "Order" and group "Print" give "Order - Print", while action items keep their
                // own text.
                if (aa==null && !string.IsNullOrEmpty(prefixformenugroup))
                    keyResolved = prefixformenugroup + " - " + key;

                MenuItem mi1 = MenuItemWithCorrectPresentation(vc, keyResolved, aa);

                string thisDividerGroup = "";
                if (aa!=null)
                    thisDividerGroup = aa.DividerGroupTag;

                // A separator goes in only when the divider group changes, the collection already
                // has more than one item, and the last item is a menu item. This avoids a leading
                // separator and two separators in a row.
                if(lastDividerGroup != thisDividerGroup 
                    &&itemcollection!=null 
                    && itemcollection.Count>1 )
                {
                    object lastitem = itemcollection[itemcollection.Count - 1];
                    if(lastitem is MenuItem)
                    {
                        Separator s = new Separator();
                        itemcollection.Add(s);
                    }
                }

                lastDividerGroup = thisDividerGroup;

                // Without a collection the item is still built, so DoMenuItems can create its
                // command and key binding.
                if (itemcollection != null)
                    itemcollection.Add(mi1);
                SetMenuStyle(mi1);
                DoMenuItems(mi1, root.Nodes[key], bindcommandsanchor, vc,prefixformenugroup);
            }
            return root;
        }

        /// <summary>
        /// When the view model class can find its current object, an action's label is computed by
        /// the action for that object; otherwise the tree key is shown. Using a TextBlock header
        /// keeps WPF from treating underscores in the text as access-key markers.
        /// </summary>
        private static MenuItem MenuItemWithCorrectPresentation(ViewModelClass vc, string key, AbstractActionRuntime aa)
        {
            string showKey = key;
            if (vc != null && vc.FunctionToFindCurrent != null && aa != null)
            {
                showKey = aa.PresentationBasedOnContext(vc.FunctionToFindCurrent(vc) as IEcoObject);
            }

            MenuItem mi1 = new MenuItem { Header = new TextBlock { Text = showKey } };
            return mi1;
        }

        /// <summary>
        /// For a leaf, it binds the command, sets the tooltip and keeps both the hint and the
        /// visibility in step with the command. It then adds every child node recursively,
        /// inserting separators by divider group. The prefix is used only at the level it is passed
        /// to and is not passed further down.
        /// </summary>
        private void DoMenuItems(MenuItem mi, MenuList menuList, FrameworkElement bindcommandsanchor, ViewModelClass vc, string prefixformenugroup = "")
        {

            if (menuList.AbstractAction != null)
            {
                CommandCreate(mi, menuList.AbstractAction, bindcommandsanchor, vc);

                UpdateHint(mi);
                // The hint text depends on the enabled state, so it is refreshed whenever that
                // state changes.
                mi.IsEnabledChanged += mi_IsEnabledChanged;
                //if mi.Command is WecpofCommand, subscribe on SuggestedVisibleChanged
                if (mi.Command is WecpofCommand)
                {
                    (mi.Command as WecpofCommand).OnSuggestedVisibleChanged += (s, e) =>
                    {
                            // The visibility change is queued for display rather than applied at
                            // once, so it can run after the current evaluation has finished.
                            new DisplayQueueThis(() =>
                            {
                                bool SuggestedVisible = (s as WecpofCommand).SuggestedVisible;

                                if (SuggestedVisible)
                                    mi.Visibility = System.Windows.Visibility.Visible;
                                else
                                    mi.Visibility = System.Windows.Visibility.Collapsed;
                            });

                    };

                }

            }
            string lastDividerGroup = "";
            foreach (string key in menuList.Nodes.Keys)
            {
                string thisDividerGroup = "";
                AbstractActionRuntime aa = menuList.Nodes[key].AbstractAction;
                // A group node uses the divider tag stored on it, and an action overrides that
                // with its own tag; this decides where separators go between siblings.
                thisDividerGroup = menuList.Nodes[key].DividerGroupTag;
                if (aa != null)
                    thisDividerGroup = aa.DividerGroupTag;

                if (lastDividerGroup != thisDividerGroup)
                {
                    // Same separator rule as the top level, but here one existing child is already
                    // enough.
                    if (mi.Items.Count > 0)
                    {
                        object lastitem = mi.Items[mi.Items.Count - 1];
                        if (lastitem is MenuItem)
                        {
                            Separator s = new Separator();
                            mi.Items.Add(s);
                        }
                    }
                }

                // Both branches create the item the same way; a child with an action becomes a
                // command item in the recursive call, and a group child becomes a submenu.
                if (aa != null)
                {
                    MenuItem mi1 = MenuItemWithCorrectPresentation(vc, key, aa);
                    mi.Items.Add(mi1);

                    DoMenuItems(mi1, menuList.Nodes[key], bindcommandsanchor, vc);

                    SetMenuStyle(mi1);
                    lastDividerGroup = thisDividerGroup;

                }
                else
                {
                    MenuItem mi1 = MenuItemWithCorrectPresentation(vc, key, aa);
                    mi.Items.Add(mi1);
                    DoMenuItems(mi1, menuList.Nodes[key], bindcommandsanchor, vc);

                    SetMenuStyle(mi1);           
                        lastDividerGroup = thisDividerGroup;


                }
            }
        }

        void mi_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateHint(sender);
        }

        /// <summary>
        /// Only menu items bound to a WecpofCommand get a tooltip. It is shown even while the item
        /// is disabled, so the user can read why the action is unavailable.
        /// </summary>
        private static void UpdateHint(object sender)
        {
            if ((sender as MenuItem).Command is WecpofCommand)
            {
                ToolTipService.SetShowOnDisabled(sender as MenuItem, true);
                ToolTipService.SetToolTip(sender as MenuItem, ((sender as MenuItem).Command as WecpofCommand).GetHintText((sender as MenuItem).IsEnabled));
            }
        }

        private void SetMenuStyle(MenuItem mi)
        {
            // A resource reference, unlike a direct style, follows skin changes made later through
            // the skins menu.
            mi.SetResourceReference(FrameworkElement.StyleProperty, "WECPOFMenuItemStyle");
        }

        /// <summary>
        /// The command is named by RuntimeName, falling back to Id; when both are empty the item is
        /// left without a command or key binding. A null item still gets its CommandBinding and key
        /// binding on the anchor, so shortcuts keep working for context menus the user may not
        /// open.
        /// </summary>
        private void CommandCreate(MenuItem mi, AbstractActionRuntime aa, FrameworkElement bindcommandsanchor, ViewModelClass vc)
        {
            string commandname = aa.RuntimeName;
            if (String.IsNullOrEmpty(aa.RuntimeName))
                commandname = aa.Id;

            if (String.IsNullOrEmpty(commandname))
                return;
            WecpofCommand wc = new WecpofCommand(aa.Presentation, commandname, this.GetType(), aa, vc, this);
            if (mi != null)
            {
                mi.Command = wc;
                mi.CommandTarget = bindcommandsanchor;
            }
            // Execute and CanExecute requests for this command route to the anchor's bindings and
            // end up in CommandExecute and CommandCanExecute.
            CommandBinding cb = new CommandBinding(wc, CommandExecute, CommandCanExecute);
      
            bindcommandsanchor.CommandBindings.Add(cb);
            
            if (!string.IsNullOrEmpty(aa.ShortcutKey))
            {
                // For example, ShortcutKey "s" with the Control flag becomes Key.S plus Control,
                // and the menu shows the gesture text for the current culture.
                KeyGesture key = new KeyGesture(GetShortcutKeyFromString(aa.ShortcutKey), 
                                                GetModifierFromAction(aa));
                
                bindcommandsanchor.InputBindings.Add(new KeyBinding(wc, key));

                if(mi!=null)
                     mi.InputGestureText = key.GetDisplayStringForCulture(CultureInfo.CurrentCulture);
                
            }

        }

        void CommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Exceptions from the action go to the static OnUnHandledException, with the exception
            // as sender. Without a handler, they go no further than this method.
            if(_es!=null && _es.Active)
            {
                try
                {
                    ExecuteAction((e.Command as WecpofCommand).AbstractAction, (e.Command as WecpofCommand).ViewModelClass);
                }
                catch (Exception eo1)
                {
                    if (OnUnHandledException != null)
                        OnUnHandledException(eo1, EventArgs.Empty);
                }
            }
        }

        void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {

            if (_es!=null && _es.Active)
            {
      
                WecpofCommand wc = e.Command as WecpofCommand;
                if (wc != null)
                {
                    if (wc.AbstractAction != null)
                    {
                        // The command's view model class has been freed, so the command is torn
                        // down and CanExecute stays false.
                        if (wc.ViewModelClass != null && wc.ViewModelClass.IsCleanedForFree)
                        {
                            wc.TearDown();
                            return;
                        }

                        // While the command reports that it is up to date, the cached result is
                        // reused instead of evaluating the action again.
                        if (wc.IsUpToDate())
                        {
                            e.CanExecute = wc.KnownEnable;
                        }
                        else
                        {
                            // The evaluation runs inside a subscription scope with the command's
                            // subscriber, so what the enable expression reads is tied to that
                            // subscriber.
                            using(EcoServiceHelper.GetEcoService<IAutoSubscriptionService>(_es).StartSubscribe(wc.GetSingleActionEnableSubscriber(),""))
                            {
                                bool visible;
                                bool enabled = EnableAction(wc.AbstractAction, wc.ViewModelClass, out visible);
                                wc.SuggestedVisible = visible; 
                                // The hint is replaced only when the action defines at least one
                                // hint; otherwise any earlier hint text is kept.
                                if (wc.AbstractAction != null && (!string.IsNullOrEmpty(wc.AbstractAction.HintWhenDisabled) || !string.IsNullOrEmpty(wc.AbstractAction.HintWhenEnabled)))
                                {
                                    if (enabled)
                                        wc.HintText = wc.AbstractAction.HintWhenEnabled;
                                    else
                                        wc.HintText = wc.AbstractAction.HintWhenDisabled;
                                }
                            

                                e.CanExecute = enabled;
                                e.ContinueRouting = true;       //so that all subscribers gets the info!
                                // Cached for the IsUpToDate path above.
                                wc.KnownEnable = enabled;
                            }
                        }

                    }

                }
            }
        }



        bool _updatePending = false;

        /// <summary>
        /// Merges many invalidations into a single InvalidateRequerySuggested call queued for
        /// display. The flag is cleared when that call runs, so later invalidations queue another
        /// one.
        /// </summary>
        internal void AtLeastOneActionWasInvalidated()
        {
            if (!_updatePending)
            {
                _updatePending = true;
                new DisplayQueueThis(() =>
                {
                    CommandManager.InvalidateRequerySuggested();
                    _updatePending = false;
                });

            }
      
        }

        private Key GetShortcutKeyFromString(string p)
        {
            // A single character is uppercased and offset from Key.A. For example, "q" becomes
            // 'Q', which is Key.A plus 16, which is Key.Q.
            if (p.Length == 1)
            {
                char c = p.ToUpper()[0];
                return (Key)( ((int)(Key.A))+(c-'A'));

            }
            else
            {
                p = p.ToUpper();
                // Names are compared in upper case, so "Esc", "enter" and "f5" also match. Names
                // other than ENTER, ESC, DELETE and F1 to F12 give Key.None.
                if (p == "ENTER") 
                    return Key.Return;
                if (p == "ESC") 
                    return Key.Escape;
                if (p == "DELETE") 
                    return Key.Delete;

                if(p.StartsWith("F"))
                {
                    if (p == "F1")
                        return Key.F1;
                    if (p == "F2")
                        return Key.F2;
                    if (p == "F3")
                        return Key.F3;
                    if (p == "F4")
                        return Key.F4;
                    if (p == "F5")
                        return Key.F5;
                    if (p == "F6")
                        return Key.F6;
                    if (p == "F7")
                        return Key.F7;
                    if (p == "F8")
                        return Key.F8;
                    if (p == "F9")
                        return Key.F9;
                    if (p == "F10")
                        return Key.F10;
                    if (p == "F11")
                        return Key.F11;
                    if (p == "F12")
                        return Key.F12;
                }
                return Key.None;
            }
        }

        private ModifierKeys GetModifierFromAction(AbstractActionRuntime aa)
        {
            // Each flag set on the action adds its modifier; Alt and Control together give
            // Alt|Control.
            ModifierKeys m = ModifierKeys.None;
            if (aa.ShortcutKeyModifierAlt)
                m = m | ModifierKeys.Alt;
            if (aa.ShortcutKeyModifierControl)
                m = m | ModifierKeys.Control;
            if (aa.ShortcutKeyModifierShift)
                m = m | ModifierKeys.Shift;
            if (aa.ShortcutKeyModifierWindows)
                m = m | ModifierKeys.Windows;
            return m;
        }

        /// <summary>
        /// These are static, so every instance shares them. Exit counts as enabled whenever any
        /// handler is attached, and OnUnHandledException receives the exception itself as sender.
        /// </summary>
        public static event EventHandler<EventArgs> OnExit;
        public static EventHandler<EventArgs> OnUnHandledException;

        public bool EnableAction(AbstractActionRuntime aa, ViewModelClass vc, out bool visible)
        {
             // The target is the object held by the view model class's current variable, or null
             // when there is no class.
             IEcoObject targetForAction = GetTargetObjectForAction(vc);
             ViewModel vm = vc == null ? null : vc.ViewModel;

            return EnableAction(aa, targetForAction,vm,out visible);
        }

        public bool EnableAction(AbstractActionRuntime aa, IEcoObject expressionroot, ViewModel vm, out bool visible)
        {
            // Defaults to visible, so a null action or a failed evaluation gives disabled but
            // visible.
            visible = true;
            try
            {
                if (aa != null)
                {
                    return aa.Enable(_es, expressionroot, vm, out visible);
                }
                return false;
            }
            catch (Exception eo)
            {
                // Evaluation errors are shown to the user and count as disabled, so CanExecute
                // never throws.
                MessageBox.Show("Error in EnableAction:" + eo.Message);
                return false;
            }
        }

        private bool IsExitEnabled()
        {
            return OnExit != null;
        }

        private bool IsUndoEnabled()
        {
            bool ue = false;
            // Undo counts as enabled only when the top block, after empty blocks are trimmed,
            // holds changes.
            Eco.Services.IUndoService us = Eco.Services.EcoServiceHelper.GetUndoService(_es);
            Eco.Services.IUndoBlock ub = TrimUndoQueBeforeCheckingTopBlock(us);
            if (ub != null && ub.ContainsChanges)
                ue = true;
            return ue;
        }



        private bool EnableModalOk()
        {
            // Only a tab-based screen can allow modal OK; any other window, or no environment,
            // gives false.
            if (_winenv != null)
            {
                if (_winenv.CurrentWindow() is WECPOFTabBasedScreen)
                    return (_winenv.CurrentWindow() as WECPOFTabBasedScreen).IsModalOkEnabled();
            }
            return false;
        }

        public IEcoObject GetTargetObjectForAction(ViewModelClass vc)
        {
            IEcoObject expressionroot = null;
            IElement calledroot = null;
            ViewModel viewModelContext = null;
            if (vc != null)
            {

                viewModelContext = vc.ViewModel;
                // Reads the OCL variable named by the class's current variable from the view
                // model, then lets the runtime resolve that element to an object through its
                // strategies.
                calledroot = viewModelContext.GetOclVariableValueFromName(vc.NameOfCurrentVariable_Ocl());

                expressionroot = GetActionsRuntime().ResolveIElementToIEcoObjectMultiStrategy(calledroot, vc);
            }
            return expressionroot;
        }

        public void ExecuteAction(AbstractActionRuntime aa, ViewModelClass vc)
        {
            // Runs with no class action root.
            ExecuteAction(aa, vc, null);
        }

        public void ExecuteAction(AbstractActionRuntime aa, ViewModelClass vc, IEcoObject classActionRoot)
        {
            // Runs on the current environment, which is the modal one while a modal window is
            // open, with confirmation prompts allowed.
            ExecuteAction(aa, vc, classActionRoot, this._winenv, true);
        }

        public void ExecuteAction(AbstractActionRuntime aa, ViewModelClass vc, IEcoObject classActionRoot, IWECPOFWindowEnvironment winenv, bool canShowWarnings)
        {
            IEcoObject expressionroot;
            // An explicit root takes precedence over the object found through the view model
            // class.
            if (classActionRoot != null)
                expressionroot = classActionRoot;
            else
                expressionroot = GetTargetObjectForAction(vc);

            ViewModel viewModelContext;
 
            viewModelContext = vc == null ? null : vc.ViewModel;

            // A proxy action may replace both the root and the action itself, which is why aa is
            // passed by ref.
            expressionroot = aa.ResolveProxyActAsActionsRootObject(expressionroot, ref aa, viewModelContext);


            ExecuteAction(expressionroot, aa, _es, viewModelContext, vc, winenv, canShowWarnings);

        }

        public void ExecuteAction(IEcoObject objectToPerformActionOn, AbstractActionRuntime aa, EcoSpace es, ViewModel viewModelContext, ViewModelClass vc, IWECPOFWindowEnvironment winenv, bool canShowWarnings)
        {
            try
            {
                if (aa != null)
                {
                    string iname = "";
                    if(viewModelContext != null && viewModelContext.RootViewModelClass != null && viewModelContext.RootViewModelClass.RuntimeName != null)
                        iname = viewModelContext.RootViewModelClass.RuntimeName;
                    Eco.Support.EcoSupport.TraceLogConditional(Eco.Logging.EcoLogSwitches.LogActionExecute, iname + " " + aa.RuntimeName, "Eco.Ocl.ActionExecute");

                    string questiontoAsk = aa.AreYouSureQuestionWithContext(objectToPerformActionOn);
                    // The question is built for the target object, and the prompt appears only
                    // when there is a question and canShowWarnings is set.
                    if (!String.IsNullOrWhiteSpace(questiontoAsk)&canShowWarnings)
                    {

                        // The button labels come from the action's own verbs and are reset to Yes
                        // and No in the finally block, so later message boxes show normal labels
                        // even if Show throws.
                        MessageBoxManager.Yes = String.IsNullOrEmpty(aa.AreYouSureExecuteVerb) ? "Yes" : aa.AreYouSureExecuteVerb;
                        MessageBoxManager.No = String.IsNullOrEmpty(aa.AreYouSureCancelVerb) ? "No" : aa.AreYouSureCancelVerb;
                        MessageBoxManager.Register_OnceOnly();

                        try
                        {
                           
                            if (MessageBox.Show(questiontoAsk, "", MessageBoxButton.YesNo) == MessageBoxResult.No)
                                return;
                        }
                        finally
                        {
                            MessageBoxManager.Yes = "Yes";
                            MessageBoxManager.No = "No";
                        }

                    }

                    // Recorded in the environment's work trail before anything runs.
                    if (winenv != null)
                        winenv.WorkTrailInfo_ExecuteAction(iname, vc, aa);

                    // Built-in framework actions are handled here and return at once, without
                    // running any expression or opening a window.
                    switch (aa.ExecuteFrameworkRuntimeAction)
                    {
                        case ExecuteFrameworkRuntimeActionRT.Save:
                            {
                                EcoServiceHelper.GetPersistenceService(es).ApplyAllChanges();
                                //Apply optimistic "SaveToDb" before the Actual saveTask
                                EcoServiceHelper.GetPersistenceService(es).UpdateDatabaseWithList(EcoServiceHelper.GetDirtyListService(es).AllDirtyObjects());
                                // After the synchronous write, a second write of whatever is dirty
                                // by then is queued to run in the background.
                                EcoServiceHelper.GetAsyncSupportService(es).PerformTaskAsync(() => EcoServiceHelper.GetPersistenceService(es).UpdateDatabaseWithList(EcoServiceHelper.GetDirtyListService(es).AllDirtyObjects()));

                            }
                            return;
                        case ExecuteFrameworkRuntimeActionRT.Exit:
                            if (OnExit != null)
                                OnExit(aa, EventArgs.Empty);
                            return;
                        case ExecuteFrameworkRuntimeActionRT.Redo:
                            {
                                Eco.Services.IUndoService u = es.GetEcoService<Eco.Services.IUndoService>();
                                u.RedoLatest();
                            }
                            return;
                        case ExecuteFrameworkRuntimeActionRT.Undo:
                            {
                                Eco.Services.IUndoService u = es.GetEcoService<Eco.Services.IUndoService>();
                                // Empty blocks are trimmed first, so Undo reverts the latest block
                                // that actually holds changes and does nothing when there is none.
                                Eco.Services.IUndoBlock ub = TrimUndoQueBeforeCheckingTopBlock(u);
                                if (ub != null && ub.ContainsChanges)
                                    u.UndoLatest();
                            }
                            return;
                        case ExecuteFrameworkRuntimeActionRT.Refresh:
                            {
                                Eco.Services.EcoServiceHelper.GetPersistenceService(es).Refresh(false);
                            }
                            return;
                        case ExecuteFrameworkRuntimeActionRT.DoModalOk:
                            {
                                // Modal OK, Cancel and read-only toggling are dispatched to the
                                // main thread and only act on a tab-based screen.
                                EcoServiceHelper.GetAsyncSupportService(es).DispatchTaskToMainThread(() =>
                                {
                                    if (winenv != null && winenv.CurrentWindow() is WECPOFTabBasedScreen)
                                        (winenv.CurrentWindow() as WECPOFTabBasedScreen).DoModalOk();
                                });
                            }
                            return;
                        case ExecuteFrameworkRuntimeActionRT.Cancel:
                            {
                                EcoServiceHelper.GetAsyncSupportService(es).DispatchTaskToMainThread(() =>
                                {
                                    if (winenv != null && winenv.CurrentWindow() is WECPOFTabBasedScreen)
                                        (winenv.CurrentWindow() as WECPOFTabBasedScreen).DoModalCancel();
                                });
                            }
                            return;
                        case ExecuteFrameworkRuntimeActionRT.ReadOnlyModeToggle:
                            {
                                EcoServiceHelper.GetAsyncSupportService(es).DispatchTaskToMainThread(() =>
                                {
                                    if (winenv != null && winenv.CurrentWindow() is WECPOFTabBasedScreen)
                                    {
                                        ViewModel vmo = (winenv.CurrentWindow() as WECPOFTabBasedScreen).ViewModelUC?.ViewModel;
                                        // Flips the view model's read-only mode, treating a
                                        // missing mode as false, so the first toggle turns
                                        // read-only on.
                                        vmo?.SetReadOnlyModeIfExists(!(vmo?.GetReadOnlyModeIfExists()??false));
                                    }
                                });
                            }
                            return;
                    }
                    IEcoObject expressionroot = objectToPerformActionOn;
                    IWECPOFWin windowToBringUp = null;
                    bool tragetTabAlreadyExistedActivateIt = false;
                    bool isasync = false;
                    try
                    {
                        // Opening a view model starts the busy animation, and isasync makes sure
                        // the finally block stops it again.
                        if (!String.IsNullOrEmpty(aa.BringUpViewModel_Name))
                        {
                            isasync = true;
                            winenv.StartBusyAninmation();
                            // Data is refreshed before navigating when the persistence layer is
                            // persistent and supports sync.
                            if(Eco.Services.EcoServiceHelper.GetPersistenceService(es).IsPersistent && Eco.Services.EcoServiceHelper.GetPersistenceService(es).SupportsSync)
                            {
                                Eco.Services.EcoServiceHelper.GetPersistenceService(es).Refresh(false);
                            }
                            if (!String.IsNullOrEmpty(aa.BringUpReport_Name) && winenv != null)
                            {
                                throw new Exception("Reports no longer supported that way - use OpenDoc reports");
                            }

                            if (winenv != null)
                                winenv.WorkTrailInfo_BringUpView(aa.BringUpViewModel_Name, expressionroot != null ? expressionroot.AsIObject() : null, aa);

                            
                            // must we Save for this viewmodel??
                            ViewModel.CheckAndDoSaveBeforeNavigate(es, aa);

                            // The factory may activate a tab that already exists instead of
                            // opening a new window and report that through the out flag; nothing
                            // further runs in that case.
                            windowToBringUp = _wECPOFWinFactory.GetNewWindow(es, aa.BringUpViewModel_Name, winenv, out tragetTabAlreadyExistedActivateIt, aa.ViewModelIsModal, aa.ViewModelIsPopUp, expressionroot);
                            // The text records how the screen was opened.
                            if(windowToBringUp is WECPOFTabBasedScreen)
                                (windowToBringUp as WECPOFTabBasedScreen).InfoOnHowThisWinWasInvoked = aa.GetType().Name + " named:" + aa.Name + aa.GetType().Name;
                        }

                        string gridactionargumentvalue = null;
                        IExternalVariableList variables = null;

                        // A context action works on the whole view model: its root object becomes
                        // the expression root and its variables are used.
                        if (aa is ContextActionRuntime&&viewModelContext!=null)
                        {
                            expressionroot = viewModelContext.RootObject;
                            variables = viewModelContext.GetIExternalVariableList();
                            // A new non-modal window gets copies of the variables, so later
                            // changes in one window do not show in the other; modal windows share
                            // the same list.
                            if (windowToBringUp != null && !aa.ViewModelIsModal)
                                variables = CopyVarList(es, viewModelContext.GetIExternalVariableList());

                            // A string in vGridActionArgument is passed on to drive an automatic
                            // search in a modal seeker.
                            IExternalVariable selfvariable = variables["vGridActionArgument"];
                            if (selfvariable != null && selfvariable.Element !=null)
                            {
                                
                                 gridactionargumentvalue =selfvariable.Element.AsObject as string;
                            }
                                
                        }

                        if (!tragetTabAlreadyExistedActivateIt)
                        {
                            EcoServiceHelper.GetAsyncSupportService(es).PerformTaskNowIfInAsyncThread(
                                    delegate()
                                    {
                                        ActualActionExecution(objectToPerformActionOn, aa, es, winenv, expressionroot, windowToBringUp, variables,viewModelContext);
                                        // The order matters: the action runs first, then the
                                        // grid-argument search; the initial-show search runs only
                                        // when no grid search ran, so a search never runs twice.
                                        bool didit = CheckAndActOnGridActionAutoSeek(aa, windowToBringUp, gridactionargumentvalue);
                                        if(!didit)
                                        CheckAndActOnExecuteOnInitialShow(aa, windowToBringUp, gridactionargumentvalue);
                                    
                                    });
                        }
                        
                    }
                    finally
                    {
                        if (isasync)
                            winenv.BusyAninmationConsiderStop();
                    }
                    
             
                }
            }
            catch (Exception eo1)
            {
                // Every failure is rethrown with the prefix "Execute problem" and the original
                // exception as the inner exception.
                throw new Exception("Execute problem " + eo1.Message, eo1);

            }
        }

        /// <summary>
        /// Builds a new variable of the same static type for each entry and assigns it the current
        /// value. Assigning to one list afterwards does not change the other.
        /// </summary>
        private IExternalVariableList CopyVarList(EcoSpace es, IExternalVariableList variablestoref)
        {
            IModifiableVariableList ml = (EcoServiceHelper.GetVariableFactoryService(es).CreateVariableList());
            if (variablestoref != null)
            {
                foreach (IExternalVariable iv in variablestoref)
                {

                    IElement copy = EcoServiceHelper.GetVariableFactoryService(es).CreateVariable(iv.StaticUmlType);

                    copy.Assign(iv.Element);

                    ml.Add(iv.Name, copy);
                }
            }
            return ml;

        }

        private void CheckAndActOnExecuteOnInitialShow(AbstractActionRuntime aa, IWECPOFWin wpw, string gridactionargumentvalue)
        {
            // A seeker screen marked to execute on initial show runs its search as soon as it is
            // opened.
            if (wpw is WECPOFTabBasedScreen && (wpw as WECPOFTabBasedScreen).IsSeeker()
                && (wpw as WECPOFTabBasedScreen).HasExecuteOnInitialShow())
            {
                (wpw as WECPOFTabBasedScreen).ExecuteSearch(); 
            }
        }

        /// <summary>
        /// Applies only to a modal seeker opened with a non-empty grid argument. It runs the
        /// search, and when exactly one result comes back it picks that result by doing modal OK.
        /// It returns true whenever the search ran, even with zero or several results, so the
        /// caller skips the initial-show search.
        /// </summary>
        private static bool CheckAndActOnGridActionAutoSeek(AbstractActionRuntime aa, IWECPOFWin wpw, string gridactionargumentvalue)
        {
            bool did = false;
            if (wpw is WECPOFTabBasedScreen && (wpw as WECPOFTabBasedScreen).IsSeeker())
            {
                if (aa.ViewModelIsModal)
                {
                    if (!String.IsNullOrEmpty(gridactionargumentvalue))
                    {
                        did = true;
                        (wpw as WECPOFTabBasedScreen).ExecuteSearch();
                        IExternalVariable resvar = wpw.GetVariables()["vSeekerResult"];
                        if (resvar != null && resvar.Element is IObjectList && (resvar.Element as IObjectList).Count == 1)
                        {
                            ViewModel viewModel = null;
                            if ((wpw as WECPOFTabBasedScreen).ViewModelUC != null && (wpw as WECPOFTabBasedScreen).ViewModelUC.ViewModel != null)
                            {
                                viewModel = (wpw as WECPOFTabBasedScreen).ViewModelUC.ViewModel;
                                // Related data for the view model is fetched before the automatic
                                // OK.
                                viewModel.EnsureSpanFetch();
                            }
                            EcoSpace es = (wpw as WECPOFTabBasedScreen).GetEcoSpace();
                            Action ao = () =>
                            {
                                var a = EcoServiceHelper.GetAsyncSupportService(es);

                                Action act = new Action(() =>
                                {
                                    // The display queue and pending UI events are flushed three
                                    // times so the result grid is shown and selected before
                                    // DoModalOk runs on the main thread.
                                    DisplayQueue.DisplayAll();
                                    WECPOFTabBased.DoEvents();
                                    DisplayQueue.DisplayAll();
                                    WECPOFTabBased.DoEvents();
                                    DisplayQueue.DisplayAll();
                                    WECPOFTabBased.DoEvents();

                                    (wpw as WECPOFTabBasedScreen).DoModalOk();
                                });
                                
                                a.DispatchTaskToMainThread(
                                   act
                                    ,true
                                    );
                            };
                            
                            // Started as a background task, so the screen can finish opening
                            // before the dispatched OK runs.
                            Eco.Services.EcoServiceHelper.GetAsyncSupportService(es).PerformTaskAsync(ao);
                        }
                    }
                }
            }
            return did;
        }

        private static void ActualActionExecution(IEcoObject objectToPerformActionOn, AbstractActionRuntime aa, EcoSpace es, IWECPOFWindowEnvironment winenv, IEcoObject expressionroot, IWECPOFWin wpw, IExternalVariableList variables,ViewModel viewModelContextInOrderToGetSelfVMInModalOk)
        {
            
            if (!string.IsNullOrEmpty(aa.ExecuteExpression))
            {
                // The execute expression runs inside an auto-save scope that follows the action's
                // AutoSave setting.
                using (new Eco.Support.PotentialAutoSave(es, aa.AutoSave))
                {
                    es.GetEcoService<Eco.Services.IActionLanguageService>().Evaluate(expressionroot, aa.ExecuteExpression, variables);
                }

            }

            if (wpw is WECPOFTabBasedScreen && aa.ViewModelIsModal)
            {
                string expression = aa.ViewModelModalOkEnableExpression;
                bool isreadonly = false;
                ViewModel viewModel = (wpw as WECPOFTabBasedScreen).ViewModelUC.ViewModel;
                // When the view model defines a read-only expression and the action would change
                // persistent data of the root's class, that expression is added to the OK enable
                // expression.
                if (!string.IsNullOrEmpty(viewModel.ExternalExpressionForReadOnly))
                {
                    IClass rootClass = objectToPerformActionOn?.AsIObject()?.UmlClass;
                    if (rootClass != null)
                    {
                        if (aa.GetExpressionWillEffectPersistentData(viewModel.EcoServiceProvider, rootClass, viewModel.GetIExternalVariableList()))
                            isreadonly = true;
                    }
                }

                if (isreadonly)
                    expression = "(not(" + viewModel.ExternalExpressionForReadOnly + ")) and (" + expression + "\r\n)";

                // The modal state keeps the root, the action and a list of the variables, so
                // ExecuteModalOkAction can run the action once OK is pressed.
                winenv.EnterModalState(wpw, new ActionInfoToUseOnOk { Root = expressionroot, AbstractAction = aa,Variables=CloneVarList(es,variables,viewModelContextInOrderToGetSelfVMInModalOk) }, expression);
      
            }

            
            if (wpw != null)
            {


                IEcoObject viewmodelroot = null;
                if (!string.IsNullOrEmpty(aa.ViewModelRootObjectExpression))
                {
                    using (new Eco.Support.PotentialAutoSave(es, aa.AutoSave))
                    {
                        // The root expression is evaluated against the action's root, under the
                        // same auto-save rules.
                        viewmodelroot = es.GetEcoService<Eco.Services.IActionLanguageService>().Evaluate(expressionroot, aa.ViewModelRootObjectExpression, variables) as IEcoObject;
                    }

                    Eco.Services.IVersionService vs = Eco.Services.EcoServiceHelper.GetVersionService(es);
                    // When system-wide versioning is in use and the root was loaded at a different
                    // version, it is replaced by the same object at the system version.
                    if (viewmodelroot!=null && viewmodelroot.AsIObject()!=null && !viewmodelroot.AsIObject().IsNull() && vs != null && vs.SystemWideVersionNumberInUse())
                    {
                        int systemversionid = vs.GetSystemWideVersionNumber();
                        int objectversionid = vs.ElementVersion(viewmodelroot.AsIObject());
                        if (objectversionid != systemversionid)
                        {
                            viewmodelroot = vs.GetVersion(systemversionid, viewmodelroot.AsIObject()) as IEcoObject;
                        }
                    }
                }
                // Set even when null, so a window without a root expression gets a null root.
                wpw.SetRoot(viewmodelroot);
                IElement targetroot = objectToPerformActionOn != null ? objectToPerformActionOn.AsIObject() : null;
                IElement viewModelRoot = viewmodelroot != null ? viewmodelroot.AsIObject() : null;

                //perform 'Show' action. Execute method before winenv changes the view.
                ActionOnShowHelper.CheckAndPerformOnShow(es, aa, wpw.GetVariables(), variables, targetroot, viewModelRoot);

                // Queued for display; if the environment reports that another window already had
                // this root, the two windows are swapped so the new one comes forward.
                new DisplayQueueThis(() =>
                {
                    IWECPOFWin replacedwpw;
                    winenv.RegisterRootedWindow(viewmodelroot, wpw,out replacedwpw);
                    if (replacedwpw != null)
                    {
                        winenv.ReplaceFirstAndBringSecondForward(wpw, replacedwpw);

                    }

                });
                //Do the actual view change in the presentation layer

            }

        }
        /// <summary>
        /// Adds the same variable instances to a new list rather than copies. When no list is given
        /// at all, only the view model's selfVM variable is carried over, so the modal OK action
        /// can still reach its view model.
        /// </summary>
        private static IExternalVariableList CloneVarList(EcoSpace es, IExternalVariableList variablestoclone, ViewModel viewModelContextInOrderToGetSelfVMInModalOk)
        {
            IModifiableVariableList ml = (EcoServiceHelper.GetVariableFactoryService(es).CreateVariableList());
            if (variablestoclone != null)
            {
                foreach (IExternalVariable iv in variablestoclone)
                {
                    ml.Add(iv); //no cloning because we read it - not set it
                }
            }
            //This means no variables were in use
            if(variablestoclone==null && viewModelContextInOrderToGetSelfVMInModalOk!=null)
            {
                foreach (IExternalVariable iv in viewModelContextInOrderToGetSelfVMInModalOk.GetIExternalVariableList())
                {
                    if(iv.Name=="selfVM")
                       ml.Add(iv); //no cloning because we read it - not set it
                }
            }
            return ml;
        }

        //Removes unused blocks and returns the last block with changes.
        private static IUndoBlock TrimUndoQueBeforeCheckingTopBlock(IUndoService us)
        {
            // Removes top blocks without changes but always keeps at least one block. For example,
            // [A with changes, B empty, C empty] loses C and then B and returns A.
            while (us.UndoList.Count > 1 && us.UndoList.TopBlock != null && !us.UndoList.TopBlock.ContainsChanges)
                us.UndoList.RemoveBlock(us.UndoList.TopBlock.Name);
            return us.UndoList.TopBlock;
        }

        public void ExecuteFirstEnabledActionOnClassThatBringsUpViewModel(IClassifier iClassifier, ViewModelClass viewModelClass, IEcoObject optionalPrecisionMaker)
        {
            try
            {
                List<AbstractActionRuntime> selected;
                List<AbstractActionRuntime> sharedOptional;
                selected =
                    GetActionsRuntime().GetActionsBasedOnViewModelClass(viewModelClass,optionalPrecisionMaker,out sharedOptional);
                // Walks backwards so RemoveAt does not shift entries that have not been checked
                // yet. An action is kept only if it is enabled, opens a view model by identity,
                // and is both enabled and visible for the user's access groups.
                for (int index = selected.Count - 1; index >= 0; index--)
                {
                    bool visible;
                    bool agree=false;
                    if (viewModelClass != null)
                        agree = EnableAction(selected[index], viewModelClass, out visible);
                    else
                        agree = EnableAction(selected[index], optionalPrecisionMaker,null, out visible);

                    if (agree && !string.IsNullOrEmpty(selected[index].ResolvedAction().BringUpViewModel_Identity)
                        && ((selected[index].ResolvedAction()).EnableDueToAccessGroups(_es))
                        && ((selected[index].ResolvedAction()).VisibleDueToAccessGroups(_es))
                        )
                    { }
                    else
                        selected.RemoveAt(index);

                }
                // After sorting, only the first remaining action runs, using the view model class
                // when one is given and otherwise the precision object as the root.
                selected.Sort(AbstractActionRuntime.CompareAA);
                if (selected.Count > 0)
                {
                    try
                    {
                        // The busy animation is shown only for a tab-based environment and stopped
                        // in finally, even when the action throws.
                        if (_winenv is WECPOFTabBased)
                            (_winenv as WECPOFTabBased).StartBusyAninmation();
                        if (viewModelClass != null)
                            ExecuteAction(selected[0], viewModelClass);
                        else
                           ExecuteAction(selected[0], null, optionalPrecisionMaker);
                    }
                    finally
                    {
                        if (_winenv is WECPOFTabBased)
                            (_winenv as WECPOFTabBased).BusyAninmationConsiderStop();
                    }

                }

            }
            catch (Exception e)
            {
                // Failures go to the static OnUnHandledException handler instead of being thrown
                // to the caller.
                if (OnUnHandledException != null)
                    OnUnHandledException(e, EventArgs.Empty);
            }

        }

        public void ContextMenuPopulateBasedOnViewModelClass(ViewModelClass vc, FrameworkElement commandTarget, System.Windows.Controls.ContextMenu cm)
        {
            // Runs without a subclass target.
            ContextMenuPopulateBasedOnViewModelClass(vc, commandTarget, cm, null);
        }

        public event EventHandler<AfterMenuPopulateArgs> OnAfterMenuPopulate;


       public void ContextMenuPopulateBasedOnViewModelClass(ViewModelClass vc, FrameworkElement commandTarget, System.Windows.Controls.ContextMenu cm, IEcoObject optionalTargetToHandleSubClassActions, string prefixformenugroup = "")
        {
            // A missing or freed view model class gets no menu items and no event.
            if (vc == null || vc.IsCleanedForFree)
                return;

            List<AbstractActionRuntime> selected;

            List<AbstractActionRuntime> viewModelClassAgnostic;
            // The actions come from the runtime for this view model class, narrowed by the
            // optional target.
            selected = GetActionsRuntime().GetActionsBasedOnViewModelClass(vc, optionalTargetToHandleSubClassActions,out viewModelClassAgnostic); 

            PopulateMenuFromActionList(vc, commandTarget, cm, selected, prefixformenugroup);

            if (OnAfterMenuPopulate != null)
            {
                // Raised after population with the class, the target and the menu, so handlers can
                // add or change items.
                OnAfterMenuPopulate(this, new AfterMenuPopulateArgs { ViewModelClass = vc, CommandTarget = commandTarget, ContextMenu = cm });
            }


        }

        private void PopulateMenuFromActionList(ViewModelClass vc, FrameworkElement commandTarget, System.Windows.Controls.ContextMenu cm, List<AbstractActionRuntime> selected, string prefixformenugroup = "")
        {
            if (selected.Count > 0)
            {
                if (cm != null)
                {
                    // Sorts the caller's list in place before building the tree, so items follow
                    // CompareAA order.
                    selected.Sort(AbstractActionRuntime.CompareAA);
                    MenuList haveread = GetMenuList(selected.ToArray(), cm.Items, commandTarget, vc,prefixformenugroup);
                }
                else
                {
                    //User Has no rights to use the Context Menu, but accelerator keys should still work
                    foreach (AbstractActionRuntime aa in selected.ToArray())
                    {
                        CommandCreate(null, aa, commandTarget, vc);
                    }

                }
            }

        }


    }
}
