/*
 * Hosts the tab-based screen environment of an Eco application as a WPF user control, and also
 * acts as the factory that creates or reuses the screens it shows. EasyInit builds a MenuHandling
 * for an EcoSpace and then calls InstallMenuHandling, which subscribes to the space's async-queue,
 * exception and business-delete events and puts up a background view. Screens come from
 * GetNewWindow, which goes through GetGenericWindow to BorrowScreen, a pool keyed by view model
 * name; ReturnScreen either puts a screen back in that pool or tears it down. A modal view gets a
 * second instance built with its owner; that instance is hosted in its own Window, which is shown
 * from RegisterRootedWindow. Work-trail calls in a modal instance are forwarded to the instance
 * that started the modality, and the busy overlay follows both the async queue and an explicit
 * busy counter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using NorviRen.WPF;
using Eco.ViewModel.WPF;
using System.Collections.ObjectModel;
using Eco.WPF;
using System.Windows.Threading;
using Eco.Actions.Runtime;
using Eco.ViewModel.Runtime;
using Eco.Services;
using Eco.Logging;
using Eco.Framework.Impl.Frontside;
namespace WECPOFLogic
{
    /// <summary>
    /// Interaction logic for WECPOFTabBased.xaml
    /// </summary>
    public partial class WECPOFTabBased: UserControl, IWECPOFWinFactory, IWECPOFWindowEnvironment
    {
        /// <summary>indicate time spent in busy animation</summary>
        public TimeSpan BusyTime { get; set; } = new TimeSpan(0);
        /// <summary>
        /// Measures the length of each busy period. StopwatchOnOff starts it when the busy
        /// animation appears, and when the animation goes away it adds the elapsed time to BusyTime
        /// and resets it.
        /// </summary>
        Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// Idle screens that can be reused, keyed by view model name. BorrowScreen takes the first
        /// screen of a list and ReturnScreen appends to it. Every access, including to
        /// _windowsTaken, happens under a lock on this dictionary.
        /// </summary>
        Dictionary<string, List<WECPOFTabBasedScreen>> _windowsToBorrow = new Dictionary<string, List<WECPOFTabBasedScreen>>();
        /// <summary>
        /// Screens currently handed out, keyed by the view model name they were borrowed for.
        /// BorrowScreen adds each screen it gives out, and ReturnScreen removes it before deciding
        /// whether to pool or tear it down.
        /// </summary>
        Dictionary<string, List<WECPOFTabBasedScreen>> _windowsTaken = new Dictionary<string, List<WECPOFTabBasedScreen>>();
        /// <summary>
        /// Bound as the ItemsSource of MainTabControl1 and also handed to WECPOFTabViewStackLogic.
        /// Both the control and the stack logic therefore see the same tab list, and
        /// EnsureAllOtherViewsInModalWinIsClosed reads it directly.
        /// </summary>
        ObservableCollection<TabItem> _tabs = new ObservableCollection<TabItem>();
        bool _isFullScreen = false;

        /// <summary>
        /// View model name that InitRightSideDropTarget looks for. The drag target panel is filled
        /// only when the application defines a view model with exactly this name.
        /// </summary>
        private const string RightSideDropTarget = "DropTargetViewModel";
        /// <summary>
        /// Base name of the background view model. GetEffectiveDefaultBackgroundViewModel may
        /// append "_" and the global target group to it when such a view model exists.
        /// </summary>
        private const string DefaultBackgroundViewModel = "DefaultBackgroundViewModel";

        /// <summary>
        /// Lazily built map from icon name to a one-character string. It is static, so every
        /// instance and the resolver installed in the static constructor share one copy.
        /// </summary>
        static Dictionary<string, string> _IconNameToValueDict;

        public static Dictionary<string, string> IconNameToValueDict
        {
            get
            {
                EnsureIconNameToValueDict();
                return _IconNameToValueDict;
            }
        }

        /// <summary>
        /// Installed as the icon-name resolver of ViewModelWPFUserControl by the static
        /// constructor. A name missing from the map resolves to a fixed fallback glyph instead of
        /// failing. The name must not be null, because Dictionary.TryGetValue throws on a null key.
        /// </summary>
        public static string IconNameResolver(string name)
        {
            EnsureIconNameToValueDict();

            string value;
            if (IconNameToValueDict.TryGetValue(name, out value))
                return value;
            else
                return "\ue87e"; // check_box_outline_blank - big square
        }

        /// <summary>
        /// Builds the icon map on the first call only. It reads the embedded resource named after
        /// the assembly plus ".Fonts.MaterialIcons-Regular.codepoints". If the resource is absent
        /// the map stays empty, so every lookup gets the fallback glyph.
        /// </summary>
        static void EnsureIconNameToValueDict()
        {
            if (_IconNameToValueDict == null)
            {
                // The field is assigned before the reads below, so the IconNameToValueDict
                // property used inside the loop finds it non-null and does not re-enter this
                // method.
                _IconNameToValueDict = new Dictionary<string, string>();

                var stream = typeof(WECPOFTabBased).Assembly.GetManifestResourceStream(typeof(WECPOFTabBased).Assembly.GetName().Name + ".Fonts.MaterialIcons-Regular.codepoints");
                if(stream!=null)
                { 
                    using (var sr = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8))
                    {
                        var data = sr.ReadToEnd();
                        // Splitting on '\n' alone leaves a trailing '\r' on Windows line endings.
                        // int.Parse with HexNumber accepts trailing white space, so such lines
                        // still parse.
                        var lines = data.Split('\n');
                        foreach (var line in lines)
                        {
                            var parts = line.Split(' ');
                            // Lines that do not split into exactly two space-separated parts, such
                            // as a blank last line, are skipped. A line "x 41" becomes key "x"
                            // mapped to "A", since hex 41 is the code of 'A'. When a name appears
                            // twice, the first entry is kept.
                            if (parts.Length == 2)
                            {
                                if (!IconNameToValueDict.ContainsKey(parts[0]))
                                    IconNameToValueDict.Add(parts[0], ((char)int.Parse(parts[1], System.Globalization.NumberStyles.HexNumber)).ToString());
                            }
                        }
                    }
                }

            }
        }
        static WECPOFTabBased()
        {
            // Runs once per type, before any instance exists. The icon font resource name and the
            // resolver are therefore in place before the first ViewModelWPFUserControl asks for an
            // icon.
            ViewModelWPFUserControl.IconFontFamilyResourceName = "materialdesigniconsfont";
            ViewModelWPFUserControl.IconFontIconNameResolverInstall(WECPOFTabBased.IconNameResolver);

            // handledEventsToo=true means the handler runs even when another handler has already
            // marked the event handled. A class handler is registered once for the type, and it
            // hands the event to the instance that raised it.
            EventManager.RegisterClassHandler(typeof(WECPOFTabBased),Keyboard.LostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler((s, e) => ((WECPOFTabBased)s).GlobalLostKeyboardFocus(s, e)),true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WECPOFTabBased"/> class.
        /// </summary>
        public WECPOFTabBased()
        {
            // Must come first: MainTabControl1, RootGrid, BusyAnimation and the other named
            // elements used below are created by InitializeComponent.
            InitializeComponent();
            
            // set up placeholder for visual studio
            MainTabControl1.Items.Clear();
            // WPF refuses an ItemsSource while Items holds direct content. Items is therefore
            // cleared first, which also removes the design-time placeholder tabs.
            MainTabControl1.ItemsSource = _tabs;
            _WECPOFSkinHandling = new WECPOFSkinHandling(this);
            // The stack logic receives the tab control, the shared tab collection and the two
            // button panels. Tab switching, navigation and closing are delegated to it throughout
            // this class.
            _WECPOFTabViewStackLogic = new WECPOFTabViewStackLogic(
                this.MainTabControl1,
                null,
                null,
                _tabs,
                this.StackPanelForButtonsHolder,
                this.StackPanelForTopButtons);
            // Each content switch re-evaluates the background. When the last tab is gone, the
            // default background view replaces the empty tab control.
            _WECPOFTabViewStackLogic.OnContentSwitch += new EventHandler<OnContentSwitchEventArgs>(_WECPOFTabViewStackLogic_OnContentSwitch);
            

            // Starts hidden with no cursor override. From then on only the async queue events and
            // StartBusyAninmation make the overlay visible.
            this.BusyAnimation.Visibility=Visibility.Collapsed;
            Mouse.OverrideCursor = null;


            this._DragDropObjectsList = new ObservableCollection<IObject>();

            RootGrid.PreviewKeyDown += new KeyEventHandler(RootGrid_PreviewKeyDown);
            RootGrid.KeyDown += new KeyEventHandler(RootGrid_KeyDown);

            // Makes this control its own focus scope, so logical focus inside it is tracked apart
            // from the rest of the window.
            FocusManager.SetIsFocusScope(this, true);

            // The loading text comes from a shared setting of WECPOFWindowEnvironment, read once
            // at construction.
            tbLoading.Text=WECPOFWindowEnvironment.Text_Loading_Message;

            this.ModalDialogUse = true;

            // Dropping objects on the tab strip opens their views; see tabControl1_Drop.
            this.MainTabControl1.AllowDrop = true;
            this.MainTabControl1.DragOver += new DragEventHandler(tabControl1_DragOver);
            this.MainTabControl1.Drop += new DragEventHandler(tabControl1_Drop);

        }
        
        /// <summary>
        /// Runs for every LostKeyboardFocus inside this control, through the class handler
        /// registered in the static constructor. When focus leaves a button bound to a
        /// WecpofCommand that carries an action, and no new element takes focus, focus moves to the
        /// first focusable element of the current screen's layout grid. This keeps keyboard input
        /// inside the view after an action button is used from the keyboard.
        /// </summary>
        private void GlobalLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The class handler is shared by the type. Only events raised on this very instance
            // are handled here.
            if (!(sender == this))
                return;

            if (e.OldFocus is Button && ((e.OldFocus as Button).Command as WecpofCommand) != null && ((e.OldFocus as Button).Command as WecpofCommand).AbstractAction != null)
            {
                if (e.NewFocus == null) // the new focus has not been initiated by click on new target
                    if (this.CurrentWindow() is WECPOFTabBasedScreen)
                        (this.CurrentWindow() as WECPOFTabBasedScreen).ViewModelUC.LayoutGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
        }

        /// <summary>
        /// Set only by the owner constructor. A non-null value marks this instance as the
        /// environment of a modal dialog, and SetUpAndShowModal throws without it.
        /// </summary>
        WECPOFTabBased _ownerForModalDialog = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="WECPOFTabBased"/> class.
        /// </summary>
        /// <param name="theOwnerForModalDialog">The theOwnerForModalDialog.</param>
        public WECPOFTabBased(WECPOFTabBased theOwnerForModalDialog):this()
        {
            // The owner's current screen is captured at construction. This value stops the
            // background view from being shown in a modal environment and routes work-trail calls
            // back to the owner. RegisterRootedWindow also notifies it when the dialog closes.
            _ownerForModalDialog=theOwnerForModalDialog;
            ViewThatStartedModality = theOwnerForModalDialog.CurrentWindow() as WECPOFTabBasedScreen;
        }


        #region Modal support
    
        /// <summary>
        /// Prepares a modal Window around this control without showing it. The window is stored in
        /// newcontent.ModalDialogToShow, and RegisterRootedWindow later calls ShowDialog on it. The
        /// control is placed inside a grid in the window, the menu and the first content row are
        /// hidden, and the owner's skin handling and style dictionary are reused.
        /// </summary>
        internal void SetUpAndShowModal(WECPOFTabBasedScreen newcontent)
        {
            if (_ownerForModalDialog == null)
                throw new Exception("_ownerForModalDialog==null");

            var newWin = new Window();
            newWin.WindowStyle = WindowStyle.SingleBorderWindow;
            var newgrid = new Grid();
            newWin.Content = newgrid;
            newgrid.Children.Add(this);
            newWin.ResizeMode = ResizeMode.CanResize;
            newWin.IsEnabled = true;
            // Treats the window's close button as Cancel unless the content is already closing on
            // its own. DoModalCancel may report that the close was refused through
            // IsCloseButtonPressedAndShouldBehaveAsCancel_CloseWasCancelled. In that case the flag
            // is reset and e.Cancel keeps the window open.
            newWin.Closing+=
            (s, e) =>
            {
                if (!newcontent.IsClosing())
                {
                    newcontent.IsCloseButtonPressedAndShouldBehaveAsCancel = true;
                    // Reset before DoModalCancel, so that only a refusal during this call keeps
                    // the window open.
                    newcontent.IsCloseButtonPressedAndShouldBehaveAsCancel_CloseWasCancelled=false;
                    newcontent.DoModalCancel();
                    if (newcontent.IsCloseButtonPressedAndShouldBehaveAsCancel_CloseWasCancelled)
                    {
                        newcontent.IsCloseButtonPressedAndShouldBehaveAsCancel = false;
                        e.Cancel = true;
                    }
                }
            };

            // This control is made the target for style dictionaries first. The owner's current
            // dictionary then replaces the window's resources, so the dialog matches the owner's
            // skin. With no current dictionary, the window keeps its own resources.
            this.WECPOFSkinHandling.ResourceDictionaryTargetForStyles(this);
            var rd = _ownerForModalDialog.WECPOFSkinHandling.CurrentStyleDict;
            if (rd != null)
            {
                newWin.Resources.Clear();

                newWin.Resources = rd;
            }

            MainMenu.Visibility = Visibility.Collapsed;

            // Collapses the same first row that ToggleFullScreenView hides, so a modal dialog
            // shows only the screen content.
            ContentGrid.RowDefinitions[0].Height = new GridLength(0);
            
            
            // From here on this instance and its owner share one skin handling object. The one
            // created in the constructor is no longer referenced by this instance.
            _WECPOFSkinHandling = _ownerForModalDialog._WECPOFSkinHandling;
            _WECPOFTabViewStackLogic.SetContentInModalDialog(newcontent);
            newcontent.ModalDialogToShow = newWin;

        }

        /// <summary>
        /// Closes the dialog window only when the close did not start from the window's own close
        /// button. In that case the Closing handler above is already running and the window is
        /// closing itself.
        /// </summary>
        internal void CloseModalWindowEnv(WECPOFTabBasedScreen win)
        {
            if(!win.IsCloseButtonPressedAndShouldBehaveAsCancel)
                win.ModalDialogToShow.Close(); 
        }

        #endregion Modal support

        /// <summary>
        /// Resolves every dropped external id in this environment's EcoSpace. For each object
        /// found, it runs the first enabled action on the object's class that brings up a view
        /// model, so dropping three objects runs three actions. BringUpNewTabOverride is raised
        /// only for the duration of each call, and the finally block clears it even if the action
        /// throws.
        /// </summary>
        private void tabControl1_Drop(object sender, System.Windows.DragEventArgs e)
        {
            ExternalIdRefList tmp = this._WECPOFTabViewStackLogic.GetDDExternalIdRefList(e);
            if (tmp != null)
            {
                foreach (ExternalIdRef item in tmp)
                {
                    IEcoObject obj = item.AsObject(this._menuHandling.EcoSpace);
                    if (obj != null)
                    {
                        this._WECPOFTabViewStackLogic.BringUpNewTabOverride = true;
                        try
                        {
                            this._menuHandling.ExecuteFirstEnabledActionOnClassThatBringsUpViewModel(obj.AsIObject().UmlClass, null, obj);
                            e.Handled = true;
                        }
                        finally
                        {
                            this._WECPOFTabViewStackLogic.BringUpNewTabOverride = false;
                        }
                    }
                }
            }
        }

        private void tabControl1_DragOver(object sender, System.Windows.DragEventArgs e)
        {
            // Offers Link for any drag, whatever the data. Whether anything happens is decided
            // only on drop.
            e.Effects = DragDropEffects.Link;
        }





        /// <summary>
        /// Easies the init. Setup WECPOF and MenuHandling with pathToStyles and style settings
        /// </summary>
        /// <param name="es">The ecospace to use.</param>
        /// <param name="addStylesMenu">if set to <c>true</c> a style menu will be added.</param>
        /// <param name="pathToStyles">The path to WPF themes.</param>
        /// <param name="styleToApply">The style to apply - if null then customization relative to Aero will be shown.</param>
        public void EasyInit(Eco.Handles.EcoSpace es, bool addStylesMenu, string pathToStyles, string styleToApply)
        {
            // All EasyInit overloads end in the six-argument version. By default this control is
            // the command binding target and the target group is "".
            EasyInit(es, addStylesMenu, pathToStyles,styleToApply, this);
        }



        /// <summary>
        /// Easies the init.
        /// </summary>
        /// <param name="es">The ecospace to use.</param>
        /// <param name="addStylesMenu">if set to <c>true</c> [add styles menu].</param>
        /// <param name="pathToStyles">The path to WPF themes.</param>
        /// <param name="styleToApply">The style to apply - if null then customization relative to Aero will be shown.</param>
        /// <param name="commandBindingTarget">The target for command bindings - will override WecpofWinEnv.ApplyAllBindings</param>
        public void EasyInit(Eco.Handles.EcoSpace es, bool addStylesMenu, string pathToStyles, string styleToApply, FrameworkElement commandBindingTarget)
        {
            EasyInit(es,  addStylesMenu,  pathToStyles,  styleToApply,  commandBindingTarget, "");
        }
        /// <summary>
        /// Easies the init.
        /// </summary>
        /// <param name="es">The ecospace to use.</param>
        /// <param name="addStylesMenu">if set to <c>true</c> [add styles menu].</param>
        /// <param name="pathToStyles">The path to WPF themes.</param>
        /// <param name="styleToApply">The style to apply - if null then customization relative to Aero will be shown.</param>
        /// <param name="targetGroup">The global target group for the entire view env - optional</param>
        public void EasyInit(Eco.Handles.EcoSpace es, bool addStylesMenu, string pathToStyles, string styleToApply, string targetGroup)
        {
            EasyInit(es, addStylesMenu, pathToStyles, styleToApply, this, targetGroup);
        }




        /// <summary>
        /// Easies the init.
        /// </summary>
        /// <param name="es">The ecospace to use.</param>
        /// <param name="addStylesMenu">if set to <c>true</c> [add styles menu].</param>
        /// <param name="pathToStyles">The path to WPF themes.</param>
        /// <param name="styleToApply">The style to apply - if null then customization relative to Aero will be shown.</param>
        /// <param name="commandBindingTarget">The target for command bindings - will override WecpofWinEnv.ApplyAllBindings</param>
        /// <param name="targetGroup">The global target group for the entire view env - optional</param>
        public void EasyInit(Eco.Handles.EcoSpace es, bool addStylesMenu, string pathToStyles, string styleToApply, FrameworkElement commandBindingTarget, string targetGroup)
        {
            // The order matters. View model definitions must be initialised before MenuHandling is
            // built. GlobalTargetGroup must be set before InstallMenuHandling, because the
            // background view name built there depends on it. The skin path must be set before the
            // skins menu is built. The _menuHandling field is assigned at the next step, so
            // BuildSkinsMenu already finds the skins menu before InstallMenuHandling runs.
            Eco.WPF.WPFDequeuer.Active = true;
            ViewModelDefinitionsInApplication.Init(es);


            _menuHandling=new MenuHandling(es);
            _menuHandling.GlobalTargetGroup = targetGroup;
            _menuHandling.InitMainMenu(MainMenu, this, this, commandBindingTarget, true, addStylesMenu);

            WECPOFSkinHandling.PathToStyles = pathToStyles;
            this.WECPOFSkinHandling.ResourceDictionaryTargetForStyles(this);

            BuildSkinsMenu();
            // An empty or null style leaves the current look as it is; only a non-empty name is
            // applied.
            if (!string.IsNullOrEmpty(styleToApply))
                this.WECPOFSkinHandling.ApplySkin(styleToApply);

            // Hooks the EcoSpace events and shows the background view; see InstallMenuHandling.
            InstallMenuHandling(_menuHandling);


            // When the EcoSpace type has action definitions, the global action service is asked
            // for the result memory of each access group. The returned values are not kept here.
            ActionsRuntime actionsMR = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType());
            if (actionsMR != null)
            {
                var ag = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType()).AccessGroups;
                foreach (var item in ag.Values)
                {
                    Eco.Services.EcoServiceHelper.GetEcoService<Eco.Actions.Runtime.IGlobalActionAndAccessGroupService>(es).GetAccessGroupRuntimeResultMemory(item);
                }
            }
        }



        /// <summary>
        /// Easies the init.
        /// </summary>
        /// <param name="es">The ecospace to use.</param>
        public void EasyInit(Eco.Handles.EcoSpace es)
        {
            // No styles menu, an empty style path and no style to apply. This control is the
            // command binding target.
            EasyInit(es, false, "", "", this);
        }


        /// <summary>
        /// Easies the init.
        /// </summary>
        /// <param name="es">The ecospace to use.</param>
        /// <param name="commandBindingTarget">The target for command bindings - will override WecpofWinEnv.ApplyAllBindings</param>
        public void EasyInit(Eco.Handles.EcoSpace es, FrameworkElement commandBindingTarget)
        {
            EasyInit(es, false, "", "", commandBindingTarget);
        }

        /// <summary>
        /// Builds the skins menu.
        /// </summary>
        public void BuildSkinsMenu()
        {
            // Does nothing until a MenuHandling with a skins menu and a skin handler exist.
            // Clearing the items first keeps repeated calls from adding the same entries twice.
            if (this._menuHandling != null && this._menuHandling.SkinsMenu != null && this._WECPOFSkinHandling != null)
            {
                this._menuHandling.SkinsMenu.Items.Clear();
                this._WECPOFSkinHandling.BuildSkinsMenu(this._menuHandling.SkinsMenu);
            }
        }


        /// <summary>
        /// Gets StackPanel for Command Buttons.
        /// </summary>
        /// <returns></returns>
        public StackPanel GetStackPanelForCommandButtons()
        {
            return StackPanelForButtonsHolder;
        }

        /// <summary>
        /// Gets StackPanel for Top Buttons.
        /// </summary>
        /// <returns></returns>
        public StackPanel GetStackPanelForTopButtons()
        {
            // An injected replacement panel wins over the built-in top panel, so screens place
            // their top buttons wherever the host put that panel.
            if (_ReplacementStackPanelForTopButtons != null)
                return _ReplacementStackPanelForTopButtons;
            else
                return StackPanelForTopButtons;
        }

        /// <summary>
        /// Falls back to the built-in top panel, not to the replacement top panel. A host that
        /// injects only a top-button panel therefore still gets the back button in the built-in
        /// one.
        /// </summary>
        public StackPanel GetStackPanelForTopBackButton()
        {
            if (_ReplacementStackPanelForBackButton != null)
                return _ReplacementStackPanelForBackButton;
            else
                return StackPanelForTopButtons;
        }

        /// <summary>
        /// Injects the replacement StackPanel for top buttons.
        /// </summary>
        /// <param name="replacementStackPanelForTopButtons">The replacement StackPanel for top buttons.</param>
        /// <param name="stackPanelForBackButton">The stack panel for back button.</param>
        public void InjectReplacementStackPanelForTopButtons(StackPanel replacementStackPanelForTopButtons, StackPanel stackPanelForBackButton)
        {
            // Clears buttons already placed in the built-in panel. Buttons created later go to the
            // replacement panels through the getters above.
            StackPanelForTopButtons.Children.Clear();
            _ReplacementStackPanelForTopButtons = replacementStackPanelForTopButtons;
            _ReplacementStackPanelForBackButton = stackPanelForBackButton;
        }
        private StackPanel _ReplacementStackPanelForTopButtons=null;
        private StackPanel _ReplacementStackPanelForBackButton = null;



        FrameworkElement _theRightSideDropTarget=null;

        /// <summary>
        /// Puts a view model user control for RightSideDropTarget into the drag target panel, bound
        /// to the current EcoSpace. The panel is cleared first, so repeated installs leave a single
        /// control. Requires _menuHandling to be set.
        /// </summary>
        void InitRightSideDropTarget()
        {
            if (ViewModelDefinitionsInApplication.HasViewModel(RightSideDropTarget, this._menuHandling.EcoSpace.GetType()))
            {
                var vmwuc = new ViewModelWPFUserControl();
                vmwuc.ViewModelName = RightSideDropTarget;
                vmwuc.SetEcoSpace(this._menuHandling.EcoSpace);
                _theRightSideDropTarget = vmwuc;
                StackPanelForDragTarget.Children.Clear();
                StackPanelForDragTarget.Children.Add(_theRightSideDropTarget);
            }
        }

        private void DataGridDragDropScratchPad_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Link;
        }



        /// <summary>
        /// Adds the dropped objects to the drag-and-drop scratch pad list. An id that fails to
        /// resolve or throws is skipped, so the other items still arrive. Objects already in the
        /// list are not added again: dropping A and B when A is present adds only B.
        /// </summary>
        private void DataGridDragDropScratchPad_Drop(object sender, DragEventArgs e)
        {
            if (this.GetEcoSpace() != null)
            {
                if (e.Data != null)
                {
                    if (e.Data.GetDataPresent(typeof(ExternalIdRefList)))
                    {
                        ExternalIdRefList target = e.Data.GetData(typeof(ExternalIdRefList)) as ExternalIdRefList;
                        List<IObject> list = new List<IObject>();
                        foreach (ExternalIdRef item in target)
                        {
                            try
                            {
                                IEcoObject ieo = item.AsObject(this.GetEcoSpace());
                                if (ieo != null)
                                    list.Add(ieo.AsIObject());
                            }
                            catch { }
                        }
                        foreach (IObject item2 in list)
                        {
                            if (this.GetDragDropObjectsList().IndexOf(item2) == -1)
                                this.GetDragDropObjectsList().Add(item2);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Reads through _menuHandling. It must not be called before EasyInit or
        /// InstallMenuHandling has set that field.
        /// </summary>
        private Eco.Handles.EcoSpace GetEcoSpace()
        {
            return this._menuHandling.EcoSpace;
        }


        /// <summary>
        /// Shows the background view exactly when the tab control has no tabs left, and never
        /// mounts it into a tab from here.
        /// </summary>
        private void _WECPOFTabViewStackLogic_OnContentSwitch(object sender, OnContentSwitchEventArgs e)
        {
            UpdateApplicationBackground(this.MainTabControl1.Items.Count == 0,false);
        }



        /// <summary>
        /// Cached result of GetEffectiveDefaultBackgroundViewModel. It is trusted only once
        /// _backgroundViewModelCorrectlyInitiated is true.
        /// </summary>
        string _effectiveNameOfBackgroundViewModel = null;
        bool _backgroundViewModelCorrectlyInitiated = false;
        /// <summary>
        /// Caches only after a non-empty global target group has been seen. Without one, the base
        /// name is recomputed and returned on each call. With target group "Sales" and a view model
        /// "DefaultBackgroundViewModel_Sales" defined, the result is that suffixed name; otherwise
        /// it is the base name.
        /// </summary>
        private string GetEffectiveDefaultBackgroundViewModel()
        {
            if (_backgroundViewModelCorrectlyInitiated)
                return _effectiveNameOfBackgroundViewModel;
            _effectiveNameOfBackgroundViewModel = DefaultBackgroundViewModel;
            if (this._menuHandling != null && !string.IsNullOrEmpty(this._menuHandling.GlobalTargetGroup))
            {
                if (ViewModelDefinitionsInApplication.HasViewModel(DefaultBackgroundViewModel + "_" + this._menuHandling.GlobalTargetGroup, this.GetEcoSpace().GetType()))
                {
                    _effectiveNameOfBackgroundViewModel = DefaultBackgroundViewModel + "_" + this._menuHandling.GlobalTargetGroup;
                }
                _backgroundViewModelCorrectlyInitiated = true;
            }
            return _effectiveNameOfBackgroundViewModel;
        }

        /// <summary>
        /// The screen currently shown in ActiveAppBackground, or null.
        /// CloseWECPOFGracefullWithCancel stops when it reaches this screen, and the stack logic is
        /// told about it through InstalledDefaultBackgroundWin.
        /// </summary>
        WECPOFTabBasedScreen _defaultBackgroundWin = null;

        /// <summary>
        /// The first flag asks to show the background view behind the tabs; this is ignored in a
        /// modal environment. The second flag, used when the first is false, mounts a fresh
        /// background view in the active tab. If the background view model is not defined, nothing
        /// changes in the first branch, and the tab control keeps its visibility.
        /// </summary>
        private void UpdateApplicationBackground(bool showDefaultBackgroundInAppBackground, bool showDefaultBackInTab)
        {
            if (showDefaultBackgroundInAppBackground && ViewThatStartedModality == null)
            {
                if (ViewModelDefinitionsInApplication.HasViewModel(GetEffectiveDefaultBackgroundViewModel(), this.GetEcoSpace().GetType()))
                {
                    bool wasAccessDenied;
                    // Built like any other screen, non-modal, not as a popup and with no intended
                    // root. It therefore comes from the same pool and goes back to it through
                    // ReturnScreen.
                    var win = ((IWECPOFWinFactory)this).GetNewWindow(this.GetEcoSpace(), GetEffectiveDefaultBackgroundViewModel(), this, out wasAccessDenied, false, false, null) as WECPOFTabBasedScreen;
                    _defaultBackgroundWin = win;
                    _WECPOFTabViewStackLogic.InstalledDefaultBackgroundWin = _defaultBackgroundWin;
                    this.ActiveAppBackground.Children.Clear();
                    this.ActiveAppBackground.Children.Add(win);
                    win.UpdateHeaderText(false);
                    // Hidden rather than collapsed, so the tab control keeps its layout space
                    // while the background view is on top.
                    this.MainTabControl1.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                this.MainTabControl1.Visibility = Visibility.Visible;
                if (this.ActiveAppBackground.Children.Count > 0)
                {
                    var win = this.ActiveAppBackground.Children[0] as WECPOFTabBasedScreen;
                    this.ActiveAppBackground.Children.Clear();
                    if(win!=null)
                    {
                        // The screen leaves the visual tree at once but is handed back only at
                        // ApplicationIdle priority. ScreenClose and pooling therefore happen after
                        // pending layout and input work.
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                            new Action(
                                () => { ReturnScreen(win);} 
                                ),
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                    }

                }
                _defaultBackgroundWin = null;
                _WECPOFTabViewStackLogic.InstalledDefaultBackgroundWin = null;
                // Used by Ctrl+T, which has just added an empty tab and fills it with the
                // background view.
                if (showDefaultBackInTab)
                {
                    if (ViewModelDefinitionsInApplication.HasViewModel(GetEffectiveDefaultBackgroundViewModel(), this.GetEcoSpace().GetType()))
                    {
                        bool wasAccessDenied;
                        var win = ((IWECPOFWinFactory)this).GetNewWindow(this.GetEcoSpace(), GetEffectiveDefaultBackgroundViewModel(), this, out wasAccessDenied, false, false, null) as WECPOFTabBasedScreen;
                        _WECPOFTabViewStackLogic.MountWinInActiveTabPossiblyStack(win);
                        win.UpdateHeaderText(false);
                    }
                }
            }
        }


        /// <summary>
        /// Shows or hides the navigation buttons. (Right side buttons usually)
        /// </summary>
        /// <param name="value">if set to <c>true</c> navigation buttons will be shown.</param>
        public void ShowNavigationButtons(bool value)
        {
        }


        /// <summary>
        /// Navigates the user action.
        /// </summary>
        public void NavigateBackUserAction()
        {
            // The two back navigations differ only in the flag passed to the stack logic.
            // NavigateBackCloseTabIfLast passes true.
            this._WECPOFTabViewStackLogic.NavigateBackUserAction(false);
        }

        public void NavigateBackCloseTabIfLast()
        {
            this._WECPOFTabViewStackLogic.NavigateBackUserAction(true);
        }

        /// <summary>
        /// Navigates the forward user action.
        /// </summary>
        public void NavigateForwardUserAction()
        {
            this._WECPOFTabViewStackLogic.NavigateForwardUserAction();
        }

        /// <summary>
        /// Navigates the get suggested button state.
        /// </summary>
        /// <param name="currentposition">The position in the navigation stack.</param>
        /// <param name="currentstackdepth">The number of views in the navigation stack.</param>
        public void NavigateGetSuggestedButtonState(out int currentposition, out int currentstackdepth)
        {
            this._WECPOFTabViewStackLogic.NavigateGetSuggestedButtonState(out currentposition, out currentstackdepth);
        }








        /// <summary>
        /// Applies all bindings.
        /// </summary>
        public void ApplyAllBindings()
        {
            // Pushes the pending text of a focused TextBox into its binding source, for bindings
            // that update only on focus loss. Other focused controls, and text boxes without a
            // Text binding, are left alone.
            if (Keyboard.FocusedElement is FrameworkElement)
            {
                FrameworkElement fe = Keyboard.FocusedElement as FrameworkElement;
                if (fe is TextBox && BindingOperations.GetBindingExpression(fe, TextBox.TextProperty) != null)
                    BindingOperations.GetBindingExpression(fe, TextBox.TextProperty).UpdateSource();
            }
        }

        /// <summary>
        /// PreviewKeyDown tunnels from the root, so these shortcuts are seen before the focused
        /// control handles the key. The screen read here can be null when no screen is current.
        /// </summary>
        private void RootGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            WECPOFTabBasedScreen theWin = (this._WECPOFTabViewStackLogic.CurrentWindow() as WECPOFTabBasedScreen);
            FrameworkElement fe_src = e.OriginalSource as FrameworkElement;
            switch (e.Key)
            {
                case (Key.Return):
                    // Enter is left to the control when it comes from combo items, buttons, grid
                    // cells, menu items or a text box that accepts returns.
                    if (fe_src != null
                        && !(fe_src is ComboBoxItem)
                        && !(fe_src is Button)
                        && !(fe_src is DataGridCell)
                        && !(fe_src is System.Windows.Controls.Primitives.TextBoxBase && (fe_src as System.Windows.Controls.Primitives.TextBoxBase).AcceptsReturn)
                        && !(fe_src is MenuItem)
                        )
                    {
                        // if not inside multiline textbox, cell or drop down list
                        if (theWin != null && theWin.IsSeeker() && theWin.viewModelUC.ViewModel != null && theWin.viewModelUC.ViewModel.TaggedValues.GetItemByTag("DoNotSearchOnEnter") == null)
                        {


                            // On a seeker screen, Enter clicks the control made for the first
                            // seeker action, unless the view model carries the tag
                            // DoNotSearchOnEnter. When that action has no button, the key is left
                            // unhandled.
                            var action = theWin.viewModelUC.ViewModel.GetFirstSeekerAction();
                            if (action != null && action.SpawnedArtifacts.ContainsKey("control"))
                            {
                                Button btn = action.SpawnedArtifacts["control"] as Button;

                                if (btn != null)
                                {
                                    btn.Focus();
                                    btn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                                    e.Handled = true;
                                }
                            }


                        }
                        else
                        {
                            // On other screens, Enter moves focus to the next element, as Tab
                            // would.
                            fe_src.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            e.Handled = true;
                        }
                    }
                    break;
                case (Key.LeftCtrl):
                case (Key.RightCtrl):
                    // Either Ctrl key flushes the focused text box before any Ctrl shortcut is
                    // processed, so the shortcut acts on the typed value.
                    this.WecpofWinEnv.ApplyAllBindings();
                    break;
                case (Key.W):
                    // Ctrl+W and Ctrl+F4 both close the tab of the current screen.
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        _WECPOFTabViewStackLogic.CloseTab(theWin);
                        e.Handled = true;
                    }
                    break;
                case (Key.F4):
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        _WECPOFTabViewStackLogic.CloseTab(theWin);
                        e.Handled = true;
                    }
                    break;
                case (Key.T):
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        // Ctrl+T opens an empty tab and at once mounts the background view in it.
                        _WECPOFTabViewStackLogic.AddTab(true);
                        UpdateApplicationBackground(false, true);
                        e.Handled = true;
                    }
                    break;
                case (Key.F11):
                    // F11 works with or without modifier keys.
                    ToggleFullScreenView();
                    e.Handled = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Setting this changes only the flag and does not resize the grid. ToggleFullScreenView
        /// reads the flag to decide which way to toggle.
        /// </summary>
        public bool IsFullScreen
        {
            get
            { return _isFullScreen; }
            set
            { _isFullScreen = value; }
        }

        double _fullscreenReturnWidth;
        double _fullscreenReturnHeight;

        /// <summary>
        /// Entering full screen saves the current actual width of the first column and actual
        /// height of the first row, then sets both to zero. Leaving restores them as fixed pixel
        /// sizes, so a star- or auto-sized row comes back as a fixed size. A column 250 pixels wide
        /// is saved as 250, set to 0, and later restored to 250 pixels. The event fires after the
        /// flag flips, so handlers see the new state.
        /// </summary>
        private void ToggleFullScreenView()
        {
            // Disengage fullscreenview
            if (_isFullScreen)
            {
                ContentGrid.ColumnDefinitions[0].Width = new GridLength(_fullscreenReturnWidth);
                ContentGrid.RowDefinitions[0].Height = new GridLength(_fullscreenReturnHeight);
            }
            // Engage fullscreenview
            else
            {  // Save a reference of current  column width and row height to use when disengaging fullscreenview.
               _fullscreenReturnWidth = ContentGrid.ColumnDefinitions[0].ActualWidth;
               _fullscreenReturnHeight = ContentGrid.RowDefinitions[0].ActualHeight;
               ContentGrid.ColumnDefinitions[0].Width = new GridLength(0);
                ContentGrid.RowDefinitions[0].Height = new GridLength(0);
            }

            _isFullScreen = !_isFullScreen;

            if (OnFullScreenModeChanged != null)
                OnFullScreenModeChanged(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> OnFullScreenModeChanged;

        /// <summary>
        /// Escape arrives here only if no inner control handled it while bubbling. It closes the
        /// current screen, not the whole tab.
        /// </summary>
        private void RootGrid_KeyDown(object sender, KeyEventArgs e)
        {
            WECPOFTabBasedScreen theWin = (this._WECPOFTabViewStackLogic.CurrentWindow() as WECPOFTabBasedScreen);
            
            switch (e.Key)
            {
                case (Key.Escape):
                    _WECPOFTabViewStackLogic.Close(theWin, false);
                    e.Handled = true;
                    break;
            }
        }


        /// <summary>
        /// Objects collected on the drag-and-drop scratch pad. The list is created in the
        /// constructor and exposed through GetDragDropObjectsList.
        /// </summary>
        private ObservableCollection<IObject> _DragDropObjectsList;
        /// <summary>
        /// Gets the list of DragDrop Objects.
        /// </summary>
        /// <returns>ObservableCollection with IObject</returns>
        public ObservableCollection<IObject> GetDragDropObjectsList()
        {
            return _DragDropObjectsList;
        }

        






        WECPOFTabViewStackLogic _WECPOFTabViewStackLogic=null;

        /// <summary>
        /// Gets the WECPOF TabViewStackLogic, for advanced manipulation.
        /// </summary>
        /// <value>
        /// The WECPOF Tab ViewStack Logic.
        /// </value>
        public WECPOFTabViewStackLogic WECPOFTabViewStackLogic
        {
            get
            { return _WECPOFTabViewStackLogic; }
        }

        WECPOFSkinHandling _WECPOFSkinHandling=null;

        /// <summary>
        /// Gets the WECPOF skin handling.
        /// </summary>
        /// <value>
        /// The  WECPOF skin handling.
        /// </value>
        public WECPOFSkinHandling WECPOFSkinHandling
        { get { return _WECPOFSkinHandling; } }


        /// <summary>
        /// Builds the skins menu.
        /// </summary>
        /// <param name="ChangeSkinMenu">The change skin menu.</param>
        public void BuildSkinsMenu(MenuItem ChangeSkinMenu)
        {

            _WECPOFSkinHandling.BuildSkinsMenu(ChangeSkinMenu);
        }

        /// <summary>
        /// Gets the current style dict.
        /// </summary>
        /// <value>
        /// The current style dict.
        /// </value>
        public ResourceDictionary CurrentStyleDict
        {
            get
            {
                return this._WECPOFSkinHandling.CurrentStyleDict;
            }
        }


        /// <summary>
        /// Gets the menuBar.
        /// </summary>
        /// <value>
        /// The MenuBar.
        /// </value>
        public Menu MainMenu
        {
            get { return internalMainMenu; }
        }


        /// <summary>
        /// Gets the wecpof wincontainer of this viewenv.
        /// </summary>
        /// <value>
        /// The wecpof window env.
        /// </value>
        public IWECPOFWindowEnvironment WecpofWinEnv
        {
            // The control is its own window environment, so this always returns this instance.
            get { return this; }
            set { }
        }

        MenuHandling _menuHandling = null;
        /// <summary>
        /// Installs the menu handling to a specific MenuHandling object.
        /// </summary>
        /// <param name="menuHandling">The MenuHandling object to install.</param>
        public void InstallMenuHandling(MenuHandling menuHandling)
        {

            // Hooks this instance to the EcoSpace's async queue, async exception and
            // business-delete events. Handlers attached for an earlier MenuHandling are not
            // detached here. GetGenericWindow also calls this for each new modal environment, and
            // RegisterRootedWindow detaches that instance's handlers when its dialog closes. The
            // background view is evaluated right away, so the EcoSpace must be usable at this
            // point.
            _menuHandling = menuHandling;

            _menuHandling.EcoSpace.GetAsyncSupportService().AsyncQueueHasFormedEvent += new EventHandler(WECPOFTabBased_AsyncQueuHasFormedEvent);
            _menuHandling.EcoSpace.GetAsyncSupportService().AsyncQueueDissolvedEvent += new EventHandler(WECPOFTabBased_AsyncQueuDissolvedEvent);
            _menuHandling.EcoSpace.GetAsyncSupportService().AsyncExceptionsEvent += new EventHandler(WECPOFTabBased_AsyncExceptionsEvent);
            _menuHandling.EcoSpace.GetEcoService<IBusinessDeleteService>().OnInformTheUser+= new EventHandler<BusinessDeleteServiceEventArgs>(WECPOFTabBased_OnInformTheUserAboutBusinessDeleteRule);

            // Sets the field directly, because the handler was attached just above. Going through
            // the property would detach it and attach it again.
            _UseBusinessDeleteRules = true;

            InitRightSideDropTarget();
            UpdateApplicationBackground(true, false);

            this.ErrorInfo.Visibility=Visibility.Collapsed;

        }


        #region UseBusinessDeleteRules
        bool _UseBusinessDeleteRules;
        /// <summary>
        /// Gets or sets a value indicating whether to use business delete rules.
        /// </summary>
        /// <value>
        /// <c>true</c> if use business delete rules; otherwise, <c>false</c>.
        /// </value>
        public bool UseBusinessDeleteRules
        {
            // True only when a MenuHandling with an EcoSpace is installed and the flag is on.
            get
            {
                if (_menuHandling != null && _menuHandling.EcoSpace != null && _UseBusinessDeleteRules) 
                    return true;
                else 
                    return false;
            }
            set
            { 
            // Always detaches first and then reattaches only for true, so setting true twice
            // leaves one subscription. Removal works because delegates match on target and method.
            // Both true and false throw when no MenuHandling with an EcoSpace is installed.
            if (_menuHandling != null && _menuHandling.EcoSpace != null)
            {
                _menuHandling.EcoSpace.GetEcoService<IBusinessDeleteService>().OnInformTheUser -= new EventHandler<BusinessDeleteServiceEventArgs>(WECPOFTabBased_OnInformTheUserAboutBusinessDeleteRule);
                if (value)
                    _menuHandling.EcoSpace.GetEcoService<IBusinessDeleteService>().OnInformTheUser += new EventHandler<BusinessDeleteServiceEventArgs>(WECPOFTabBased_OnInformTheUserAboutBusinessDeleteRule);
                _UseBusinessDeleteRules = value;
            }
            else
                throw new Exception("Cannot turn on UseBusinessDeleteRules because this is not true _menuHandling.EcoSpace != null");

            }
        }
        #endregion

        /// <summary>
        /// When the delete service wants a decision, a Yes/No box sets UserSaysGoOn. Otherwise the
        /// message is only shown with OK.
        /// </summary>
        private void WECPOFTabBased_OnInformTheUserAboutBusinessDeleteRule(object sender, BusinessDeleteServiceEventArgs e)
        {
            if (UseBusinessDeleteRules)
            {
                if (e.AskUserIfGoOn)
                {
                    if (MessageBox.Show(e.Message, "Warning delete", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        e.UserSaysGoOn = true;
                    else
                        e.UserSaysGoOn = false;
                }
                else
                    MessageBox.Show(e.Message, "Warning delete", MessageBoxButton.OK);
            }
        }


        /// <summary>
        /// Width of the side column before it was hidden. Its default value is 0, so nothing is
        /// restored until a non-zero width has been recorded.
        /// </summary>
        GridLength _lastKnownNonZeroWidth;

        /// <summary>
        /// Applies the HideSidebar and HideMenubar tags, both false by default, of the current
        /// screen's view model. Calls for other screens, or for a screen with no view model, are
        /// ignored. A column 300 wide that gets hidden is saved as 300 and set to 0. A later screen
        /// without the tag restores 300, but only while the column is still at 0.
        /// </summary>
        internal void UpdateSidebarAndMenubarVisibility(WECPOFTabBasedScreen screen)
        {
            if (screen != CurrentWindow() || screen.viewModelUC.ViewModel==null)
                return;
            var hidesidebar=screen.viewModelUC.ViewModel.TaggedValues.ValueForTagBoolean("HideSidebar", false);

            var hidemenubar=screen.viewModelUC.ViewModel.TaggedValues.ValueForTagBoolean("HideMenubar", false);

            if (!hidesidebar)
            {
                this.GridForRightPanel.Visibility = Visibility.Visible;
                this.LeftSideSplitter.Visibility = Visibility.Visible;
                if (_lastKnownNonZeroWidth.Value != 0 && this.LeftSideColumnDefinition.Width.Value == 0)
                    this.LeftSideColumnDefinition.Width = _lastKnownNonZeroWidth;
            }
            else
            {
                this.GridForRightPanel.Visibility = Visibility.Collapsed;
                this.LeftSideSplitter.Visibility = Visibility.Collapsed;
                if (this.LeftSideColumnDefinition.Width.Value != 0)
                    _lastKnownNonZeroWidth = this.LeftSideColumnDefinition.Width;
                this.LeftSideColumnDefinition.Width = new GridLength(0); 

            }
            if(!hidemenubar)
                MainMenu.Visibility = Visibility.Visible;
            else
                MainMenu.Visibility = Visibility.Collapsed;
        }

        internal void ClosePopUp()
        {
            _WECPOFTabViewStackLogic.ClosePopUp();
        }

        /// <summary>
        /// Shows an indicator for the newest async exception; earlier ones are replaced. The
        /// tooltip holds the time of day, the message, and one line for each inner exception down
        /// the chain. The button handler below reveals this text. The handler expects at least one
        /// exception in the list.
        /// </summary>
        void WECPOFTabBased_AsyncExceptionsEvent(object sender, EventArgs e)
        {
            var list=_menuHandling.EcoSpace.GetAsyncSupportService().AsyncExceptions;
            var exc = list[list.Count - 1];
            string ttext = System.DateTime.Now.TimeOfDay.ToString() + " Exception:\r\n" + exc.Message;
            while (exc.InnerException != null)
            {
                ttext = ttext + "\r\n" + exc.InnerException.Message;
                exc = exc.InnerException;
            }
            this.ErrorInfo.Visibility = Visibility.Visible;
            this.ErrorInfo.ToolTip = ttext;
        }

        /// <summary>
        /// Shows the stored text, if any, in a message box, then hides the indicator.
        /// </summary>
        private void Button_ClearErrorClick(object sender, RoutedEventArgs e)
        {
            if (this.ErrorInfo.ToolTip is string)
            {
                MessageBox.Show((string)this.ErrorInfo.ToolTip);
            }
            this.ErrorInfo.Visibility = Visibility.Collapsed;
        }

        public void ErrorInfoCollapse()
        {
            this.ErrorInfo.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the busy overlay when the async queue empties, but only if it is visible and no
        /// StartBusyAninmation call is still outstanding. The SysDoc batch view is then checked, so
        /// documents collected during the busy period can be shown together.
        /// </summary>
        void WECPOFTabBased_AsyncQueuDissolvedEvent(object sender, EventArgs e)
        {
            if (this.BusyAnimation.Visibility!=System.Windows.Visibility.Collapsed && _IsInExplicitBusy==0)
            {
                this.BusyAnimation.Visibility=Visibility.Collapsed;
                Mouse.OverrideCursor = null;
                this.StopwatchOnOff(false);
                CheckOnBringUpSysDocBatchView();
            }
        }

        /// <summary>
        /// When the SysDoc batch pattern is in use, marks the active catcher as having requested
        /// its view. It then adds a new SysDocs entry carrying the document data, name, directory
        /// and failure info, flagged as a report. Returns true only when the SysDocs link was found
        /// and an entry was added.
        /// </summary>
        internal bool CheckIfHandledBySysDocBatch(OpenDocumentArgs e)
        {
            bool handled = false;
            if (ViewModel.SysDocBatchPatternUse(GetEcoSpace()))
            {
                Eco.ObjectRepresentation.IObject sdc = ViewModel.SysDocBatchReportCatcherGetActive(GetEcoSpace());
                if (sdc != null && !sdc.IsNull())
                {
                    sdc.Properties["SysDocBatchViewRequested"].SetValue<bool>(true);
                }
                Eco.Framework.Impl.Frontside.MultiLinkPropertyImpl f = sdc.Properties["SysDocs"] as Eco.Framework.Impl.Frontside.MultiLinkPropertyImpl;
                if (f != null)
                {
                    IObject newcat = f.AddNew() as IObject;
                    newcat.Properties.TryGetName("InfoOnFailed").AsObject = e.InfoOnFailed;
                    newcat.Properties.TryGetName("DocData").AsObject = e.OpenDocumentData;
                    newcat.Properties.TryGetName("DocName").AsObject = e.Reportname;
                    newcat.Properties.TryGetName("DocDirectory").AsObject = e.ReportDirectoryName;
                    newcat.Properties.TryGetName("IsReport").AsObject = true;
                    handled = true;
                }
            }
            return handled;
        }

        /// <summary>
        /// When the current screen's view model reports that the batch view was requested but is
        /// not showing, runs an action built here. The action saves and opens SysDocBatchView
        /// modally, or as a tab, on the active catcher object. SysDocBatchViewShowing is set before
        /// the action runs, so a later check does not open it twice.
        /// </summary>
        internal void CheckOnBringUpSysDocBatchView()
        {
            if (ViewModel.SysDocBatchPatternUse(GetEcoSpace()))
            {
                if (this.CurrentWindow() is WECPOFTabBasedScreen && (this.CurrentWindow() as WECPOFTabBasedScreen).ViewModelUC.ViewModel.SysDocBatchViewRequestedShowButNotShown())
                {
                    ClassActionRuntime car = new ClassActionRuntime();
                    car.BringUpViewModel_Name = "SysDocBatchView";
                    car.BringUpViewModel_RuntimeName = "SysDocBatchView";
                    car.ClassToPerformActionOn_Name = "SysDocBatch";
                    car.ViewModelIsModal = true;
                    car.AreYouSureQuestion = "";
                    car.ViewModelModalOkEnableExpression = "true";
                    car.ExecuteFrameworkRuntimeAction = Eco.Actions.Runtime.ExecuteFrameworkRuntimeActionRT.SaveAndShowViewModelAsModalDialogOrTab;
                    car.ModelName = "GeneratedAction_SysDocBatch";
                    car.Presentation = car.ModelName;
                    car.ViewModelRootObjectExpression = "self";

                    IObject sdc = ViewModel.SysDocBatchReportCatcherGetActive(GetEcoSpace());
                    if (sdc != null && !sdc.IsNull())
                    {
                        sdc.Properties["SysDocBatchViewShowing"].SetValue<bool>(true);
                    }
                    _menuHandling.ExecuteAction(car, null, ViewModel.SysDocBatchReportCatcherGetActive(GetEcoSpace()));
                }
            }
        }

        public event EventHandler<ScreenCreatedArgs> ScreenCreatedBeforePopulate;

        public event EventHandler<ScreenCreatedArgs> ScreenCreatedAfterPopulate;

        public event EventHandler<ScreenCreatedArgs> ScreenClose;


        #region IWECPOFWinFactory Members

        /// <summary>
        /// Safe to call repeatedly in either direction: start does nothing when already running,
        /// and stop does nothing when stopped. Two busy periods of 2 s and 3 s leave BusyTime at 5
        /// s.
        /// </summary>
        private void StopwatchOnOff(bool onoff)
        {
            if (onoff)
            {// Turn ON busy time stopwatch
                if (!_stopwatch.IsRunning)
                    _stopwatch.Start();
            }
            else
            {// Turn OFF and reset busy time stopwatch
                if (_stopwatch.IsRunning)
                {
                    _stopwatch.Stop();
                    BusyTime = BusyTime.Add(_stopwatch.Elapsed);
                    _stopwatch.Reset();
                }
            }
        }
        /// <summary>
        /// The visibility is chosen on the calling thread and applied through the main thread, so
        /// callers on async worker threads can use it.
        /// </summary>
        internal void ScreenLoadingOverlay(bool isEnsureSpanFetchOnGoing)
        {
            Visibility suggestedvis;
            if (isEnsureSpanFetchOnGoing)
                suggestedvis = Visibility.Visible;
            else
                suggestedvis = Visibility.Collapsed;
            GetEcoSpace().GetAsyncSupportService().DispatchTaskToMainThread(
                 () =>
                 {
                     this.ScreenLoadingBusyOverlay.Visibility = suggestedvis;
                 });
        }



        /// <summary>
        /// Counts StartBusyAninmation calls not yet matched by BusyAninmationConsiderStop. The
        /// queue-dissolved handler leaves the overlay up while this is above zero.
        /// </summary>
        internal int _IsInExplicitBusy = 0;

        /// <summary>
        /// Starts the busy animtion.
        /// </summary>
        public void StartBusyAninmation()
        {
            // Counts the request on the calling thread. The overlay itself is shown on the main
            // thread: dispatched from a truly async context, called directly otherwise. No wait
            // cursor is set here, unlike the queue-formed handler.
            _IsInExplicitBusy++;
            IAsyncSupportService asy = _menuHandling.EcoSpace.GetAsyncSupportService();
            if (asy.CurrentContextIsTrulyAsync)
            {
                _menuHandling.EcoSpace.GetAsyncSupportService().DispatchTaskToMainThread(() =>
                {
                    CallFromMainThreadForceShowBusy();
                });
            }
            else
            {
                CallFromMainThreadForceShowBusy();
            }
        }

        /// <summary>
        /// DoEvents pumps the dispatcher until idle, so the overlay is rendered before the caller's
        /// synchronous work continues.
        /// </summary>
        private void CallFromMainThreadForceShowBusy()
        {
            if (this.BusyAnimation.Visibility != System.Windows.Visibility.Visible)
            {
                this.BusyAnimation.Visibility = Visibility.Visible;
                StopwatchOnOff(true);
                DoEvents();
            }
        }

        /// <summary>
        /// Synchronous hiding of busy animation, if busy queue is empty. Otherwise do nothing.
        /// </summary>
        public void BusyAninmationConsiderStop()
        {
            // Decrements the explicit counter, never below zero. The overlay is then hidden
            // without regard to that counter, as long as the async queue is empty. The task count
            // is read under the queue's lock once on the calling thread and again on the main
            // thread, because tasks may be queued in between. Only a second reading of zero hides
            // the overlay.
            if(_IsInExplicitBusy>0)
                _IsInExplicitBusy--;

            IAsyncSupportService asy = _menuHandling.EcoSpace.GetAsyncSupportService();
            int count;
            lock (asy.AsyncTasksTodo)
            {
                count = asy.AsyncTasksTodo.Count;
            }


            if (count == 0)
            {
                asy.DispatchTaskToMainThread(() =>
                {
                    lock (asy.AsyncTasksTodo)
                    {
                        count = asy.AsyncTasksTodo.Count;
                    }
                    if (count == 0)
                    {
                        this.BusyAnimation.Visibility = Visibility.Collapsed;
                        Mouse.OverrideCursor = null;
                        StopwatchOnOff(false);
                    }
                });
            }
        }


        int _timescalled = 0;

        /// <summary>
        /// Shows the overlay with a wait cursor and starts timing when the async queue forms. If
        /// the overlay is already visible, it is left as it is.
        /// </summary>
        private void WECPOFTabBased_AsyncQueuHasFormedEvent(object sender, EventArgs e)
        {
            _timescalled++;
            if (this.BusyAnimation.Visibility != System.Windows.Visibility.Visible)
            {
                this.BusyAnimation.Visibility = Visibility.Visible;
                Mouse.OverrideCursor = Cursors.Wait;
                StopwatchOnOff(true);
            }
        }

        /// <summary>
        /// Explicit interface member; the real work is in GetGenericWindow.
        /// </summary>
        IWECPOFWin IWECPOFWinFactory.GetNewWindow(Eco.Handles.EcoSpace es, string p, IWECPOFWindowEnvironment env, out bool wasAccessDenied, bool newWindowIsModal, bool newWindowIsPopUp, IEcoObject intendedRoot)
        {
            WECPOFTabBasedScreen win = GetGenericWindow(es, p, env, out wasAccessDenied, newWindowIsModal, newWindowIsPopUp, intendedRoot);
            return win;
        }

        /// <summary>
        /// Borrow a tab window for presentation of viewmodel.
        /// </summary>
        /// <param name="es"></param>
        /// <param name="viewmodel"></param>
        /// <returns></returns>
        public WECPOFTabBasedScreen BorrowScreen(Eco.Handles.EcoSpace es, string viewmodel)
        {
            // Reuses the first idle screen pooled for this view model name after waking it, or
            // creates a new one when the pool is empty. Either way the screen is recorded as
            // taken. With pool "X" = [s1, s2], the call returns s1 and leaves [s2]. Both pool keys
            // are created here, so ReturnScreen finds them.
            WECPOFTabBasedScreen result = null;

            lock (_windowsToBorrow)
            {

                if (!_windowsToBorrow.ContainsKey(viewmodel))
                {
                    _windowsToBorrow.Add(viewmodel, new List<WECPOFTabBasedScreen>());
                }

                if (_windowsToBorrow[viewmodel].Count > 0)
                {
                    result = _windowsToBorrow[viewmodel][0];
                    _windowsToBorrow[viewmodel].RemoveAt(0);
                    result.WakeUpFromSleep();
                }
                else
                {
                    result = new WECPOFTabBasedScreen(es);
                }

                if (!_windowsTaken.ContainsKey(viewmodel))
                {
                    _windowsTaken.Add(viewmodel, new List<WECPOFTabBasedScreen>());
                }
                _windowsTaken[viewmodel].Add(result);
            }

            return result;
        }

        /// <summary>
        /// Clears the cache.
        /// </summary>
        public void ClearCachedViews()
        {
            // Tears down every pooled screen and also every screen currently handed out, then
            // empties both dictionaries. Screens still displayed are torn down as well.
            lock (_windowsToBorrow)
            {
                foreach (List<WECPOFTabBasedScreen> lstitem in _windowsToBorrow.Values)
                {
                    foreach (WECPOFTabBasedScreen itemscreen in lstitem)
                        ((IWECPOFWin)itemscreen).TearDown();
                    lstitem.Clear();
                }
                _windowsToBorrow.Clear();
                foreach (List<WECPOFTabBasedScreen> lstitem in _windowsTaken.Values)
                {
                    foreach (WECPOFTabBasedScreen itemscreen in lstitem)
                        ((IWECPOFWin)itemscreen).TearDown();
                    lstitem.Clear();
                }
                _windowsTaken.Clear();
            }

        }

        /// <summary>
        /// Tears down this object and everything that references it.
        /// </summary>
        public void TearDown()
        {
            ClearCachedViews();
        }


        /// <summary>
        /// Putting a screen to return - Usually done on AccessDenied
        /// </summary>
        /// <param name="screen">The screen.</param>
        public void ReturnScreen(WECPOFTabBasedScreen screen)
        {
            // ScreenClose is raised before anything else, so handlers see the screen still set up.
            // A closing SysDocBatchView is told first.
            if (ScreenClose != null)
                ScreenClose(this, new ScreenCreatedArgs() { Screen = screen, EcoSpace = this.GetEcoSpace(), ViewModelName = screen.ViewModelUC.ViewModelName, Env = this });
            if (screen.ViewModelUC.ViewModelName == "SysDocBatchView")
                screen.ViewModelUC.ViewModel.SysDocBatchViewClosing();

            lock (_windowsToBorrow)
            {
                string vmname = screen.ViewModelUC.ViewModelName;

                // A screen not recorded as taken under its current view model name is left
                // untouched.
                if (_windowsTaken.ContainsKey(vmname))
                {
                    int index = _windowsTaken[vmname].IndexOf(screen);
                    _windowsTaken[vmname].RemoveAt(index);

                    // Is this control allowed to be cached for later reuse
                    if (screen.viewModelUC.IsAccessDenied || (screen.ViewModelUC.ViewModel != null && !screen.viewModelUC.ViewModel.TaggedValues.ValueForTagBoolean("WPFCacheView", true)))
                    {
                        screen.viewModelUC.Active = false;
                        ((IWECPOFWin)screen).TearDown();
                    }
                    else
                    {
                        _windowsToBorrow[vmname].Add(screen);
                        screen.viewModelUC.Active = false;
                    }
                }
            }
        }


        /// <summary>
        /// Borrows a screen, then for a modal request builds a new environment owned by this one.
        /// That environment gets the same MenuHandling and optionally the styling actions and
        /// resources, and it takes the place of env, so the screen is bound to the modal
        /// environment. The screen is then populated with its view model and checked against access
        /// groups for the intended root. Its display mode is set and the initial zoom applied, and
        /// the two creation events bracket the population.
        /// </summary>
        private WECPOFTabBasedScreen GetGenericWindow(Eco.Handles.EcoSpace es, String viewmodelname, IWECPOFWindowEnvironment env, out bool wasAccessDenied, bool newWindowIsModal, bool newWindowIsPopUp, IEcoObject intendedRoot)
        {
            wasAccessDenied = false;
            WECPOFTabBasedScreen wpfw = BorrowScreen(es, viewmodelname);
            wpfw.WillbeShownAsModal = newWindowIsModal;
            wpfw.IsPopUpShow = newWindowIsPopUp;
            if (newWindowIsModal)
            {
                var tmpenv = new WECPOFTabBased(this);
                tmpenv.InstallMenuHandling(_menuHandling);
                var curr= this.WECPOFSkinHandling.CurrentStyleDict;

                if (this.StylingActionsToPerformOnNewModalWecpofs != null)
                {
                    // The styling action runs on the new environment and is passed on to it, so
                    // modal dialogs opened from inside it are styled the same way.
                    this.StylingActionsToPerformOnNewModalWecpofs(tmpenv);
                    tmpenv.StylingActionsToPerformOnNewModalWecpofs = this.StylingActionsToPerformOnNewModalWecpofs;
                    tmpenv.Resources = (env as WECPOFTabBased).Resources;
                    tmpenv.WECPOFSkinHandling.CurrentStyleDict = (env as WECPOFTabBased).Resources;
                    wpfw.Resources = tmpenv.Resources;
                }
                if (env.CurrentWindow() is WECPOFTabBasedScreen)
                {
                    // Label placement and menu-button settings are copied from the screen that is
                    // current in the calling environment.
                    wpfw.ViewModelUC.LabelOnTop = (env.CurrentWindow() as WECPOFTabBasedScreen).ViewModelUC.LabelOnTop;
                    wpfw.ViewModelUC.MenuButtonOnGridAndGroup = (env.CurrentWindow() as WECPOFTabBasedScreen).ViewModelUC.MenuButtonOnGridAndGroup;
                }

                env = tmpenv;
            }

            if (ScreenCreatedBeforePopulate != null) ScreenCreatedBeforePopulate(this, new ScreenCreatedArgs() { EcoSpace = es, ViewModelName = viewmodelname, Env = env, Screen = wpfw });
            wpfw.SetEcoSpaceAndVmName(es, viewmodelname, env as WECPOFTabBased);


            // False when the view model is missing, or hidden by access groups for the intended
            // root. The screen is still returned, in access-denied mode, and ReturnScreen later
            // tears it down instead of pooling it.
            bool accessOK = (wpfw.ViewModelUC.ViewModel != null &&
                wpfw.ViewModelUC.ViewModel.VisibleDueToAccessGroups(es, intendedRoot != null ? intendedRoot.AsIObject() : null));

            if (wpfw.ViewModelUC.ViewModel != null)
            {
                if (wpfw.WillbeShownAsModal) wpfw.ViewModelUC.ViewModel.DisplayMode = DisplayModeEnum.UIModal;
                // Popup is checked after modal, so a request flagged as both ends up in UIPopup.
                if (wpfw.IsPopUpShow) wpfw.ViewModelUC.ViewModel.DisplayMode = DisplayModeEnum.UIPopup;
                if (wpfw.ViewModelUC.ViewModel.DisplayMode == DisplayModeEnum.UINormal) wpfw.ViewModelUC.ViewModel.DisplayMode = DisplayModeEnum.UINormal;
            }

            if(!accessOK)
            {
                wpfw.ViewModelUC.EnterAccessDeniedMode();
                wasAccessDenied = true;
            }
            HandleInitialZoom(wpfw, viewmodelname);

            if (ScreenCreatedAfterPopulate != null) ScreenCreatedAfterPopulate(this, new ScreenCreatedArgs() { EcoSpace = es, ViewModelName = viewmodelname, Env = env, Screen = wpfw });

            return wpfw;
        }



        public event EventHandler<EventArgs> OnViewModelLoaded;
	    /// <summary>
	    /// Raised with the screen as sender, not this environment.
	    /// </summary>
	    internal void ViewModelLoaded(WECPOFTabBasedScreen wECPOFTabBasedScreen)
	    {
			if(OnViewModelLoaded!=null)
                OnViewModelLoaded(wECPOFTabBasedScreen,EventArgs.Empty);
	    }

        public event EventHandler<OnUserZoomForWinTypeArgs> OnSaveUserZoomForWinType;
        public event EventHandler<OnUserZoomForWinTypeArgs> OnGetUserZoomForWinType;
        /// <summary>
        /// Starts at 100. An InitialZoom tag replaces it when its value parses as an integer; a tag
        /// that does not parse gives 100. Any OnGetUserZoomForWinType handler has the last word. A
        /// tag "150" with a handler returning 120 gives 120.
        /// </summary>
        private void HandleInitialZoom(WECPOFTabBasedScreen x, string p)
        {
            var tagdefaultzoom = x.ViewModelUC.ViewModel?.TaggedValues.GetItemByTag(EcoTaggedValues.InitialZoom.Tag);

            int zoom = 100;
            if (tagdefaultzoom != null && tagdefaultzoom.Value != null)
            {
                if (!Int32.TryParse(tagdefaultzoom.Value, out zoom))
                    zoom = 100;
            }
            if (OnGetUserZoomForWinType != null)
            {
                var args = new OnUserZoomForWinTypeArgs() { ViewName = p, ZoomPercentage = zoom };
                OnGetUserZoomForWinType(this, args);
                zoom = args.ZoomPercentage;
            }
            x.SetZoom(zoom);
        }

        /// <summary>
        /// Counterpart of OnGetUserZoomForWinType: it reports a user's zoom change per view model
        /// name, so a host can store it and hand it back on the next open.
        /// </summary>
        internal void ZoomForWindowChangedValue(string viewmodelname, int zoom)
        {
            if (OnSaveUserZoomForWinType != null)
            {
                OnSaveUserZoomForWinType(this, new OnUserZoomForWinTypeArgs() { ViewName = viewmodelname, ZoomPercentage = zoom });
            }
        }

        void IWECPOFWindowEnvironment.EnterModalState(IWECPOFWin wECPOFWin, ActionInfoToUseOnOk actionExecuteOnOk, string expressionForModelOkEnable)
        {
            wECPOFWin.EnterModalState(actionExecuteOnOk, expressionForModelOkEnable);
        }

        /// <summary>
        /// existingInstance is always null here, so the caller never gets an earlier instance to
        /// reuse. A screen that has a modal window from SetUpAndShowModal is shown on the main
        /// thread with ShowDialog, which blocks until it closes. The originating view is then
        /// notified; modality is left and the modal environment's handlers are detached even if
        /// showing fails.
        /// </summary>
        void IWECPOFWindowEnvironment.RegisterRootedWindow(IEcoObject viewmodelroot, IWECPOFWin wpw, out IWECPOFWin existingInstance)
        {
            existingInstance = null;

            if ((wpw as WECPOFTabBasedScreen).ModalDialogToShow != null)
            {
                _menuHandling.EcoSpace.GetAsyncSupportService().DispatchTaskToMainThread(() =>
                {
                    WECPOFTabBased wecpoftb = (wpw as WECPOFTabBasedScreen).WinEnv as WECPOFTabBased;
                    _menuHandling.EnterModalityWithNewWinEnv(wecpoftb);

                    (wpw as WECPOFTabBasedScreen).UpdateHeaderText(false);

                    try
                    {
                        (wpw as WECPOFTabBasedScreen).ModalDialogToShow.ShowDialog();
                        wecpoftb.ViewThatStartedModality.ModalBlockingThisWasClosed();
                    }
                    finally
                    {
                        _menuHandling.LeaveModality();
                        wecpoftb.ViewThatStartedModality.UpdateHeaderText(false);
                        // The modal's environment is done with; its handlers leave the space's
                        // services, so it is not kept alive or asked again.
                        wecpoftb.UseBusinessDeleteRules = false;
                        _menuHandling.EcoSpace.GetAsyncSupportService().AsyncQueueHasFormedEvent -= new EventHandler(wecpoftb.WECPOFTabBased_AsyncQueuHasFormedEvent);
                        _menuHandling.EcoSpace.GetAsyncSupportService().AsyncQueueDissolvedEvent -= new EventHandler(wecpoftb.WECPOFTabBased_AsyncQueuDissolvedEvent);
                        _menuHandling.EcoSpace.GetAsyncSupportService().AsyncExceptionsEvent -= new EventHandler(wecpoftb.WECPOFTabBased_AsyncExceptionsEvent);
                    }
                });
            }
            else
            {
                (wpw as WECPOFTabBasedScreen).UpdateHeaderText(false);
            }
            // The activation count is captured now. The deferred root check runs only if the
            // screen was not activated again in the meantime, for example after being pooled and
            // reused.
            var theactivationtocheck = (wpw as WECPOFTabBasedScreen).ViewModelUC.ActivatedCountId;

            _menuHandling.EcoSpace.GetAsyncSupportService().DispatchTaskToMainThread(() =>
            {
                // check if still reflected view
                if (theactivationtocheck == (wpw as WECPOFTabBasedScreen).ViewModelUC.ActivatedCountId)
                    (wpw as WECPOFTabBasedScreen).CheckRequireRootIsValid();
     
            });

        }

        /// <summary>
        /// No work is done here.
        /// </summary>
        void IWECPOFWindowEnvironment.ReplaceFirstAndBringSecondForward(IWECPOFWin wpw, IWECPOFWin existingInstance)
        {
         
         }

        public event EventHandler<OnAddWindowArgs> OnAddWindow;

        /// <summary>
        /// The background view is managed apart from the tab stack and is never counted as an added
        /// window. Every other window is reported through OnAddWindow when it is a tab screen, then
        /// passed on to the stack logic.
        /// </summary>
        void IWECPOFWindowEnvironment.AddWindow(IWECPOFWin wECPOFWin)
        {
            if (wECPOFWin!=null && wECPOFWin.ViewModelName==GetEffectiveDefaultBackgroundViewModel())
                return;  // do not count the default background! it is managed separately.
            if (OnAddWindow != null && wECPOFWin is WECPOFTabBasedScreen)
                OnAddWindow(this, new OnAddWindowArgs() { Win = wECPOFWin as WECPOFTabBasedScreen });
            _WECPOFTabViewStackLogic.DoWhenOnAddWindow(wECPOFWin);
        }

        MenuHandling IWECPOFWindowEnvironment.MenuHandling
        {
            get { return this._menuHandling; }
        }

        void IWECPOFWindowEnvironment.WindowIsClosing(IWECPOFWin wECPOFWin, out bool cancel)
        {
            // CheckAskSave decides whether the close may proceed and may set cancel.
            CommonStuff.CheckAskSave(this, wECPOFWin, out cancel);
        }

        /// <summary>
        /// Gets the current window avoiding a modal popup.
        /// </summary>
        /// <returns>The WECPOFWin</returns>
        public IWECPOFWin CurrentWindowAvoidPopup()
        {
            return this._WECPOFTabViewStackLogic.CurrentWindowAvoidPopup();
        }

        /// <summary>
        /// Gets the current window in visual focus.
        /// </summary>
        /// <returns>The WECPOFWin</returns>
        public IWECPOFWin CurrentWindow()
        {
            return this._WECPOFTabViewStackLogic.CurrentWindow();
        }
        #endregion

        /// <summary>
        /// The test helpers drive the UI synchronously from the calling thread and wait for the
        /// async queue before and after each step.
        /// </summary>
        public void AutoTestExecuteAction(string optionalviewmodelclassOrColumnThatLeadsToViewModelClass,string actionname)
        {
            AutoTestExecuteAction(optionalviewmodelclassOrColumnThatLeadsToViewModelClass, "",actionname);
        }

        /// <summary>
        /// The view model class is found by name, or failing that through a column whose detail
        /// association leads to it. Global actions are searched, then class actions matching
        /// classname, then, only when classname is empty, context actions of the found class's root
        /// view model. A later match replaces an earlier one, so a class action named like a global
        /// action wins. If nothing matches, no action runs and no error is raised.
        /// </summary>
        public void AutoTestExecuteAction(string optionalviewmodelclassOrColumnThatLeadsToViewModelClass, string classname, string actionname)
        {
            AutoTestWaitForAsyncThread();

            IWECPOFWin theWin = this.CurrentWindow();
            ViewModelClass vmclass=null;
            if (theWin != null && theWin is WECPOFTabBasedScreen)
            {
                if ((theWin as WECPOFTabBasedScreen).ViewModelUC.ViewModel.AllViewModelClasses.ContainsKey(optionalviewmodelclassOrColumnThatLeadsToViewModelClass))
                    vmclass = (theWin as WECPOFTabBasedScreen).ViewModelUC.ViewModel.AllViewModelClasses[optionalviewmodelclassOrColumnThatLeadsToViewModelClass];
                if (vmclass == null)
                {
                    var vmcolumn=AutoTestFindVMColumn(optionalviewmodelclassOrColumnThatLeadsToViewModelClass, true);
                    if (vmcolumn != null && vmcolumn.DetailAssociation != null)
                        vmclass = vmcolumn.DetailAssociation;
                }
            }

            AbstractActionRuntime theActionRuntime = null;
            ActionsRuntime ar = ViewModelDefinitionsInApplication.GetActionsRuntime(GetEcoSpace().GetType());
            foreach (var actionRT in ar.GlobalActions)
            {
                if (actionRT.RuntimeName == actionname)
                {
                    theActionRuntime = actionRT;
                    break;
                }
            }
            foreach (var actionRT in ar.ClassActions)
            {
                if (actionRT.RuntimeName == actionname && (string.IsNullOrEmpty(classname) || classname == actionRT.ClassToPerformActionOn_Name))
                {
                    theActionRuntime = actionRT;
                    break;
                }
            }
            if (string.IsNullOrEmpty(classname))
            {
                foreach (var actionRT in ar.ContextActions)
                {
                    if (actionRT.RuntimeName == actionname)
                    {
                        if (vmclass != null && vmclass.ViewModel.RootViewModelClass.RuntimeName == actionRT.ViewModelContext_Name)
                        {
                            theActionRuntime = actionRT;
                            break;
                        }
                    }
                }
            }


            if (theActionRuntime != null)
                _menuHandling.ExecuteAction(theActionRuntime,vmclass);

            AutoTestWaitForAsyncThread();
        }


        public ViewModelColumn AutoTestFindVMColumn(string name)
        {
            return AutoTestFindVMColumn(name, false);
        }
        
        /// <summary>
        /// Returns the first column with this runtime name across all view model classes of the
        /// current screen. When none is found it returns null if nullreturnisok is set; otherwise
        /// it throws, naming the current view model or "???" if there is none.
        /// </summary>
        public ViewModelColumn AutoTestFindVMColumn(string name, bool nullreturnisok)
        {
            IWECPOFWin win=CurrentWindow();
            
            if (win != null && win is WECPOFTabBasedScreen)
            {
                foreach (var xItem in (win as WECPOFTabBasedScreen).ViewModelUC.ViewModel.AllViewModelClasses.Values)
                {
                    foreach (var yItem in xItem.Columns)
                    {
                        if (yItem.RuntimeName == name)
                        {
                            return yItem;
                        }
                    }
                }
            }
            string vmname = "???";
            if (win != null && win.ViewModelName != null)
                vmname = win.ViewModelName;
            if(nullreturnisok)
                return null;
            else
                throw new Exception("Did not find " + name + " in " + vmname);
        }

        public string AutoTestGetTextInTextField(string name)
        {
            // A control that is not a TextBox reads as "".
            var column=AutoTestFindVMColumn(name);
            if(column.SpawnedArtifacts["control"] is System.Windows.Controls.TextBox)
                return (column.SpawnedArtifacts["control"] as System.Windows.Controls.TextBox).Text;
            else
                return "";
        }

        public void AutoTestSetTextInTextField(string name,string value)
        {
            var column = AutoTestFindVMColumn(name);
            if (column.SpawnedArtifacts["control"] is System.Windows.Controls.TextBox)
                (column.SpawnedArtifacts["control"] as System.Windows.Controls.TextBox).Text=value;
            AutoTestWaitForAsyncThread();
        }
        /// <summary>
        /// Only ComboBox controls are changed; for any other control the call just waits for the
        /// async queue.
        /// </summary>
        public void AutoTestSetSelectCombo(string name, int index)
        {
            var column = AutoTestFindVMColumn(name);
            if (column.SpawnedArtifacts["control"] is System.Windows.Controls.ComboBox)
                (column.SpawnedArtifacts["control"] as System.Windows.Controls.ComboBox).SelectedIndex=index;
            AutoTestWaitForAsyncThread();
        }


        public void AutoTestClickButton(string buttonName)
        {
            var column = AutoTestFindVMColumn(buttonName);
            // Clicks only when the column is an action shown as a Button; the click goes through
            // the routed Click event.
            if (column.IsAction && column.SpawnedArtifacts["control"] is System.Windows.Controls.Button)
                (column.SpawnedArtifacts["control"] as System.Windows.Controls.Button).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            AutoTestWaitForAsyncThread();
        }

        /// <summary>
        /// Keeps the first tab and unstacks the content of the second tab until it has none,
        /// repeating while more than one tab exists. The first refusal from UnstackPanelContent
        /// stops the loop, and the method returns false. It returns true when every unstack went
        /// through.
        /// </summary>
        internal bool EnsureAllOtherViewsInModalWinIsClosed()
        {
            bool cancel = false;

            while (_tabs.Count > 1)
            {
                TabItem tab = _tabs[1]; // pick the second tab
                while (tab.Content!=null)
                {
                    this._WECPOFTabViewStackLogic.UnstackPanelContent(tab, false, out cancel);
                    if (cancel)
                        return !cancel;
                }
            }

            return !cancel;
        }



        /// <summary>
        /// Flushes the display queue and queues a marker task, then sleeps 100 ms and pumps the
        /// dispatcher until the marker has run. It must be called on the UI thread, since DoEvents
        /// pumps the calling thread's dispatcher.
        /// </summary>
        public void AutoTestWaitForAsyncThread()
        {
            bool beenhere=false;
            Eco.Handles.DisplayQueue.DisplayAll();
            this.GetEcoSpace().GetAsyncSupportService().PerformTaskAsync(() =>
                {
                    beenhere = true;
                   
                });
            while (beenhere==false)
            {
                System.Threading.Thread.Sleep(100);
                DoEvents();
            }
        }

        public void AutoTestCloseCurrentWindow()
        {
            AutoTestWaitForAsyncThread();

            IWECPOFWin theWin = this.CurrentWindow();
            if (theWin != null && theWin is WECPOFTabBasedScreen)
            {
                this.WECPOFTabViewStackLogic.Close((theWin as WECPOFTabBasedScreen),false);
            }

            AutoTestWaitForAsyncThread();
        }

        /// <summary>
        /// Brings up the view with externalized object as its root.
        /// </summary>
        /// <param name="viewname">The viewname.</param>
        /// <param name="externalid">The externalid.</param>
        public void BringUpViewWithRoot(string viewname, string externalid)
        {
            BringUpViewWithRoot(viewname, externalid, new Dictionary<string, string>(), false,false);
        }
        public void BringUpViewWithRoot(string viewname, string externalid,bool inNewTab, bool isPopUp = false)
        {
            BringUpViewWithRoot(viewname, externalid, new Dictionary<string, string>(), inNewTab, isPopUp);
        }

        /// <summary>
        /// Each dictionary entry maps an external variable name to an external id. The object is
        /// assigned only when it resolves and its type matches the variable's type.
        /// </summary>
        public void BringUpViewWithRoot(string viewname, string externalid, Dictionary<string, string> variablevaluesAsStrings, bool inNewTab, bool isPopUp = false)
        {
            InternalBringUpViewWithRoot(viewname, externalid, variablevaluesAsStrings, null, inNewTab, isPopUp);
        }
        public void BringUpViewWithRoot(string viewname, string externalid, IExternalVariableList varlist, bool inNewTab, bool isPopUp = false)
        {
            InternalBringUpViewWithRoot(viewname, externalid, null, varlist, inNewTab, isPopUp);
        }

        /// <summary>
        /// The root object is resolved off the main thread; the view is mounted on the main thread.
        /// The object to make current is set only when the id resolved and is restored in finally,
        /// so a failed mount does not leave it changed. An unknown id still opens the view, just
        /// without a root object.
        /// </summary>
        private void InternalBringUpViewWithRoot(string viewname, string externalid, Dictionary<string, string> variablevaluesAsStrings, IExternalVariableList varlist, bool inNewTab, bool isPopUp = false)
        {
             this.GetEcoSpace().GetAsyncSupportService().PerformTaskNowIfInAsyncThread(
                 () =>
                 {
                     IObject obj = this.GetEcoSpace().GetExternalIdService().ObjectForId(externalid);
                     this.GetEcoSpace().GetAsyncSupportService().DispatchTaskToMainThread(
                 () =>
                 {
                     var tmp = Eco.Handles.CurrentContext.GetObjectToMakeCurrent();
                     if (obj != null)
                         Eco.Handles.CurrentContext.SetObjectToMakeCurrent(obj);
                     try
                     {
                         if (variablevaluesAsStrings != null && variablevaluesAsStrings.Count>0)
                         {
                             foreach (var vv in variablevaluesAsStrings)
                             {
                                 var tmpev=this.GetEcoSpace().GetExternalIdService().ObjectForId(vv.Value);
                                 var ev = ViewModel.GetExternalValueElement(GetEcoSpace(), vv.Key);
                                 if (tmpev != null && ev.Element.UmlType==tmpev.UmlType)
                                     ev.Element.AssignSafe(tmpev);
                             }
                         }
                         if (varlist != null)
                         {
                             foreach (var ev in varlist)
                             {
                                 // Each variable's object is looked up again by its external id in
                                 // this environment's EcoSpace, and the assignment is queued as an
                                 // async task without dirty handling.
                                 IObject tmpev = this.GetEcoSpace().GetExternalIdService().ObjectForId(ev.Element.ServiceProvider.GetExternalIdService().IdForObject(ev.Element as IObject));
                                 this.GetEcoSpace().PerformTaskAsyncNoDirtyHandling(
                                     () => { if (tmpev != null && ev.Element.UmlType == tmpev.UmlType) ev.Element.AssignSafe(tmpev); });
                             }
                         }
                         this.MountWinInNewTabPossiblyStack(viewname, false,inNewTab,false, isPopUp);
                     }
                     finally
                     {
                         Eco.Handles.CurrentContext.SetObjectToMakeCurrent(tmp);
                     }
                 });
         });
        }

        /// <summary>
        /// Pushes a nested dispatcher frame that ends when a callback queued at ApplicationIdle
        /// runs, which comes after the higher-priority work already queued. It uses the calling
        /// thread's dispatcher.
        /// </summary>
        public static void DoEvents()
        {
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,new System.Windows.Threading.DispatcherOperationCallback(ExitFrame), frame);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        internal static object ExitFrame(object f)
        {
            ((System.Windows.Threading.DispatcherFrame)f).Continue = false;

            return null;
        }

        #region workaround to assist windows being closed by clicking on windows x (in WPF)
        
        
        /// <summary>
        /// Closes current screens one by one until none is left, one refuses, or the background
        /// view is reached; reaching the background view returns with cancel false. The out value
        /// tells the caller whether some screen refused to close.
        /// </summary>
        public void CloseWECPOFGracefullWithCancel(out bool cancel)
        {
            cancel = false;
            while (!cancel && WecpofWinEnv != null && this.WECPOFTabViewStackLogic != null && this.WecpofWinEnv.CurrentWindow() is WECPOFTabBasedScreen)
            {
                if (this.WecpofWinEnv.CurrentWindow() == _defaultBackgroundWin)
                    return;
                this.WECPOFTabViewStackLogic.Close(this.WecpofWinEnv.CurrentWindow() as WECPOFTabBasedScreen, false, out cancel);
            }
        }
        #endregion

        #region Work Trail

        /// <summary>
        /// Each WorkTrailInfo method follows the same pattern. A modal environment passes the call
        /// to the environment of the view that started the modality, so calls from nested dialogs
        /// climb until they reach a non-modal environment. That environment writes a conditional
        /// trace line and raises OnWorkTrailInfo with the matching kind.
        /// </summary>
        public void WorkTrailInfo_Seek(string vmname)
        {
            if (ViewThatStartedModality?.WinEnv != null)
                ViewThatStartedModality?.WinEnv?.WorkTrailInfo_Seek(vmname);
            else
            {
                Eco.Support.EcoSupport.TraceLogConditional(EcoLogSwitches.LogWecpof, vmname + " Seek", "Wecpof");
                if (OnWorkTrailInfo != null)
                    OnWorkTrailInfo(this, new WorkTrailArgs() { Kind = WorkTrailEnum.Seek, ViewModelName = vmname, ButtonName = "Seek" });
            }
        }

        public void WorkTrailInfo_ModalOk(string vmname)
        {
            if (ViewThatStartedModality?.WinEnv != null)
                ViewThatStartedModality?.WinEnv?.WorkTrailInfo_ModalOk(vmname);
            else
            {
                Eco.Support.EcoSupport.TraceLogConditional(EcoLogSwitches.LogWecpof, vmname + " ModalOk", "Wecpof");
                if (OnWorkTrailInfo != null)
                    OnWorkTrailInfo(this, new WorkTrailArgs() { Kind = WorkTrailEnum.ModalOk, ViewModelName = vmname, ButtonName = "ModalOk" });
            }
        }

        public void WorkTrailInfo_ModalCancel(string vmname)
        {
            if (ViewThatStartedModality?.WinEnv != null)
                ViewThatStartedModality?.WinEnv?.WorkTrailInfo_ModalCancel(vmname);
            else
            {
                Eco.Support.EcoSupport.TraceLogConditional(EcoLogSwitches.LogWecpof, vmname + " ModalCancel", "Wecpof");
                if (OnWorkTrailInfo != null)
                    OnWorkTrailInfo(this, new WorkTrailArgs() { Kind = WorkTrailEnum.ModalCancel, ViewModelName = vmname, ButtonName = "ModalCancel" });
            }
        }

        /// <summary>
        /// Carries the action and view model class in the event instead of a button name.
        /// </summary>
        public void WorkTrailInfo_ExecuteAction(string vmname, ViewModelClass vc, AbstractActionRuntime aa)
        {
            if (ViewThatStartedModality?.WinEnv != null)
                ViewThatStartedModality?.WinEnv?.WorkTrailInfo_ExecuteAction(vmname, vc, aa);
            else
            {
                Eco.Support.EcoSupport.TraceLogConditional(EcoLogSwitches.LogWecpof, vmname + " ExecuteAction " + aa.RuntimeName, "Wecpof");
                if (OnWorkTrailInfo != null)
                    OnWorkTrailInfo(this, new WorkTrailArgs() { Kind = WorkTrailEnum.ExecuteAction, ViewModelName = vmname, Action = aa, ViewModelClass = vc });
            }
        }

        /// <summary>
        /// Carries the report name and root object in the event.
        /// </summary>
        public void WorkTrailInfo_BringUpReport(string vmname, string reportname, IObject rootobject)
        {
            if (ViewThatStartedModality?.WinEnv != null)
                ViewThatStartedModality?.WinEnv?.WorkTrailInfo_BringUpReport(vmname, reportname, rootobject);
            else
            {
                Eco.Support.EcoSupport.TraceLogConditional(EcoLogSwitches.LogWecpof, vmname + " BringUpReport", "Wecpof");
                if (OnWorkTrailInfo != null)
                    OnWorkTrailInfo(this, new WorkTrailArgs() { Kind = WorkTrailEnum.BringUpReport, ViewModelName = vmname, ReportName = reportname, RootObject = rootobject });
            }
        }

        /// <summary>
        /// Carries the root object and the action whose BringUpViewModel_Name the trace line shows.
        /// </summary>
        public void WorkTrailInfo_BringUpView(string vmname, IObject rootobject, AbstractActionRuntime aa)
        {
            if (ViewThatStartedModality?.WinEnv != null)
                ViewThatStartedModality?.WinEnv?.WorkTrailInfo_BringUpView(vmname, rootobject, aa);
            else
            {
                Eco.Support.EcoSupport.TraceLogConditional(EcoLogSwitches.LogWecpof, vmname + " BringUpView " + aa.RuntimeName + " -> " + aa?.BringUpViewModel_Name, "Wecpof");
                if (OnWorkTrailInfo != null)
                    OnWorkTrailInfo(this, new WorkTrailArgs() { Kind = WorkTrailEnum.BringUpView, ViewModelName = vmname, RootObject = rootobject, Action = aa });
            }
        }

        public void WorkTrailInfo_Save(string vmname)
        {
            if (ViewThatStartedModality?.WinEnv != null)
                ViewThatStartedModality?.WinEnv?.WorkTrailInfo_Save(vmname);
            else
            {
                Eco.Support.EcoSupport.TraceLogConditional(EcoLogSwitches.LogWecpof, vmname + " Save", "Wecpof");
                if (OnWorkTrailInfo != null)
                    OnWorkTrailInfo(this, new WorkTrailArgs() { Kind = WorkTrailEnum.Save, ViewModelName = vmname, ButtonName = "Save" });
            }
        }

        public void WorkTrailInfo_Close(string vmname)
        {
            if (ViewThatStartedModality?.WinEnv != null)
                ViewThatStartedModality?.WinEnv?.WorkTrailInfo_Close(vmname);
            else
            {
                Eco.Support.EcoSupport.TraceLogConditional(EcoLogSwitches.LogWecpof, vmname + " Close", "Wecpof");
                if (OnWorkTrailInfo != null)
                    OnWorkTrailInfo(this, new WorkTrailArgs() { Kind = WorkTrailEnum.Close, ViewModelName = vmname, ButtonName = "Close" });
            }
        }

        public void WorkTrailInfo_Cancel(string vmname)
        {
            if (ViewThatStartedModality?.WinEnv != null)
                ViewThatStartedModality?.WinEnv?.WorkTrailInfo_Cancel(vmname);
            else
            {
                Eco.Support.EcoSupport.TraceLogConditional(EcoLogSwitches.LogWecpof, vmname + " Cancel", "Wecpof");
                if (OnWorkTrailInfo != null)
                    OnWorkTrailInfo(this, new WorkTrailArgs() { Kind = WorkTrailEnum.Cancel, ViewModelName = vmname, ButtonName = "Cancel" });
            }
        }

        /// <summary>
        /// The button name comes from the caller and is used both in the trace line and in the
        /// event.
        /// </summary>
        public void WorkTrailInfo_EalAction(string vmname, string buttonName)
        {
            if (ViewThatStartedModality?.WinEnv != null)
                ViewThatStartedModality?.WinEnv?.WorkTrailInfo_EalAction(vmname, buttonName);
            else
            {
                Eco.Support.EcoSupport.TraceLogConditional(EcoLogSwitches.LogWecpof, vmname + " EalAction " + buttonName, "Wecpof");
                if (OnWorkTrailInfo != null)
                    OnWorkTrailInfo(this, new WorkTrailArgs() { Kind = WorkTrailEnum.EalAction, ViewModelName = vmname, ButtonName = buttonName });
            }
        }

        public event EventHandler<WorkTrailArgs> OnWorkTrailInfo;
        #endregion

        #region Busy animation wireup

        /// <summary>
        /// Notifies a header update .
        /// </summary>
        /// <param name="screen">The win.</param>
        /// <param name="sp">The sp.</param>
        public void NotifyHeaderUpdate(IWECPOFWin screen, StackPanel sp)
        {
            // Raised only when a header panel is given.
            if (sp != null)
            {
                if (OnNotifyHeaderUpdate != null)
                    OnNotifyHeaderUpdate(this, new HeaderUpdateEventArgs() { Screen = screen, StackPanel = sp });
            }
        }

        public event EventHandler<HeaderUpdateEventArgs> OnNotifyHeaderUpdate;

        /// <summary>
        /// Gives user a chance to override the new root object (after action and before instance is created). You can inspect and

        /// override ieo if needed.
        /// </summary>
        /// <param name="screen"></param>
        /// <param name="ieo"></param>
        public void NewRootObjectInspect(IWECPOFWin screen, ref IEcoObject ieo)
        {
            // Called only for a non-null root. A handler may replace args.Obj, and ieo takes
            // whatever the handler left there, even null.
            if (ieo != null && ieo.AsIObject() != null)
            {
                if (OnNewRootObjectInspect != null)
                {
                    var args = new NewRootObjectInspectEventArgs() { Screen = screen, Obj = ieo };
                    OnNewRootObjectInspect(this, args);
                    ieo = args.Obj;
                }
            }
        }
        public event EventHandler<NewRootObjectInspectEventArgs> OnNewRootObjectInspect;
        /// <summary>
        /// Turns of modal overlay in backgroud.
        /// </summary>
        /// <value>
        /// <c>true</c> if use modal overlay; otherwise, <c>false</c>.
        /// </value>
        public bool ModalOverlayUse { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the busy animation is working off a ModalShow
        /// </summary>
        /// <value>
        /// <c>true</c> if [use modal dialog]; otherwise, <c>false</c>.
        /// </value>
        public bool ModalDialogUse { get; set; }

        /// <summary>
        /// Indicates which view started modal dialog in case of use modal dialog
        /// </summary>
        public WECPOFTabBasedScreen ViewThatStartedModality { get; internal set; }



        /// <summary>
        /// Applied to every modal environment GetGenericWindow creates, and copied into it so
        /// nested modal environments run it too.
        /// </summary>
        public Action<WECPOFTabBased> StylingActionsToPerformOnNewModalWecpofs { get; set; }

        /// <summary>
        /// Gets / sets whether or not Save, Cancel & sometimes Close buttons will be shown on-top instead of
        /// in the command button area to the right. (experimental)
        /// </summary>
        public bool MoveSaveCancelToHeader { get; set; }


        #endregion

    }

}
