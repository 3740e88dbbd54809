/*
 * Opens and manages one shared WinForms window, hosting a WPF TabControl, in which each tab edits
 * the actions of one model element: a class, a drawn Span (ViewModel), or the global actions. A
 * static dictionary keyed by model element keeps at most one tab per element. A sentinel element
 * stands in for null, the global case. BringUpNewActionDialog either creates the tab or reuses the
 * existing one, then brings it forward and can preselect an action. Each OpenInstanceOfAction
 * builds a list control and several detail controls, and keeps them current through
 * EventSubscribers whose Receive callbacks cancel their subscriptions and rebuild on the display
 * queue. The OCL variable vCurrent_AllActions acts as the selection shared between the list, the
 * global menu, the span's action area and the detail panels. Closing the last tab closes the
 * window, and closing the window tears down every tab.
 */
using Eco.Modlr.ModelEditor.Diagrams;
using TelmeVan;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using Eco.Subscription;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.Services;
using WECPOFLogic;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.WPF;
using drawn = TelmeVan;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using global::Modlr.Logic;
using System.Linq.Expressions;
using Path = System.IO.Path;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Shapes;
using WinForms = System.Windows.Forms;
using Microsoft.Win32;
using Nesting = TelmeVan.Nesting;

namespace Eco.Modlr.ModelEditor.Diagrams
{
    public static class NewActionHandling
    {
        /// <summary>
        /// Single window shared by all tabs; it is created lazily by the first Init and set back to
        /// null by TearDownAllTabsAndCloseWin, so the next Init builds a fresh window, tab control
        /// and menu handling.
        /// </summary>
        static WinForms.Form _formForTabControl;
        /// <summary>
        /// Holds one TabItem per OpenInstanceOfAction; items are removed by TearDownThisTab and
        /// reordered by SortAllTabs.
        /// </summary>
        static TabControl _tabControl;
        /// <summary>
        /// WPF root hosted in the form through an ElementHost; it carries the merged style
        /// dictionaries and the keyboard handler used by every tab.
        /// </summary>
        static Grid _mainContentGrid;
        /// <summary>
        /// Created together with the window and shared by every tab for filling context menus in
        /// ViewModel_OnViewModelActionPopulate.
        /// </summary>
        static MenuHandling _menuHandling;

        /// <summary>
        /// Iterates over a snapshot because each TearDownThisTab removes its own entry from the
        /// dictionary through TearDown. The form's Closed handler passes false, because the form is
        /// already closed at that point and only the tabs need cleanup.
        /// </summary>
        public static void TearDownAllTabsAndCloseWin(bool andclose)
        {
            foreach (var p in _currentlyOpenInstanceOfAction.ToArray())
            {
                p.Value.TearDownThisTab();
            }
            // Leaves the dictionary empty, so the next BringUpNewActionDialog call creates new
            // instances instead of reusing torn-down ones.
            _currentlyOpenInstanceOfAction.Clear();
            if (andclose)
            {
                if (_formForTabControl != null)
                    _formForTabControl.Close();
            }
            // Cleared even when the form was not closed here, so the next Init always creates a
            // new window.
            _formForTabControl = null;
        }

        /// <summary>
        /// Places a small half-transparent triangle in the top-right corner of ownerFE; pressing it
        /// opens the actions tab for me. The points (-sz,0), (0,sz) and (0,0) lie left of and below
        /// the origin of a canvas aligned right/top, so with size 10 the triangle has two 10-unit
        /// legs along the top and right edges.
        /// </summary>
        public static void SetUpActionsTriangle(Panel ownerFE, Eco.ModelLayer.ModelElement me, double size)
        {
            var actionTria = new Polygon();
            var sz = size;
            actionTria.Points.Add(new Point(-sz, 0));
            actionTria.Points.Add(new Point(0, sz));
            actionTria.Points.Add(new Point(0, 0));
            var c = Colors.LightYellow;
            // Alpha 130 out of 255 lets roughly half of the owner's content show through the
            // yellow fill.
            actionTria.Fill = new SolidColorBrush(Color.FromArgb(130, c.R, c.G, c.B));
            actionTria.Stroke = new SolidColorBrush(Colors.DarkGray);
            var actionSqr = new Canvas();
            actionSqr.Children.Add(actionTria);
            actionSqr.HorizontalAlignment = HorizontalAlignment.Right;
            actionSqr.VerticalAlignment = VerticalAlignment.Top;
            // Grid clamps an out-of-range column to the last one, so in a Grid owner the marker
            // lands in the rightmost column; the maximum ZIndex draws it above its siblings.
            Grid.SetColumn(actionSqr, Int32.MaxValue);
            Panel.SetZIndex(actionSqr, Int32.MaxValue);
            actionSqr.IsHitTestVisible = true;
            ownerFE.Children.Add(actionSqr);
            // The event is marked handled so the owner element does not also act on this mouse
            // press.
            actionTria.PreviewMouseDown += (s, e) =>
            {
                e.Handled = true;
                BringUpNewActionDialog(me);
            };
        }

        /// <summary>
        /// Only removes the dictionary entry; the UI and subscription cleanup happens in
        /// TearDownThisTab, which calls this first. Null is mapped to the sentinel in the same way
        /// as in BringUpNewActionDialog, so the global tab's entry is found.
        /// </summary>
        static void TearDown(Eco.ModelLayer.ModelElement me)
        {
            if (me == null)
                me = _GlobalActionIndicator;
            if (_currentlyOpenInstanceOfAction.ContainsKey(me))
            {
                _currentlyOpenInstanceOfAction.Remove(me);
            }
        }

        /// <summary>
        /// Opens or raises the tab for me without preselecting an action.
        /// </summary>
        public static void BringUpNewActionDialog(Eco.ModelLayer.ModelElement me)
        {
            BringUpNewActionDialog(me, null);
        }

        /// <summary>
        /// Tears down every tab and also closes the shared window.
        /// </summary>
        public static void CloseAllActionWins()
        {
            TearDownAllTabsAndCloseWin(true);
        }

        /// <summary>
        /// A null me means the global actions; it is replaced by the sentinel because Dictionary
        /// keys cannot be null. Init receives null again for the sentinel, because its layout
        /// branches test me == null. Repeated calls for the same element reuse the existing tab and
        /// only raise it.
        /// </summary>
        public static void BringUpNewActionDialog(Eco.ModelLayer.ModelElement me, AbstractAction focusAction)
        {
            if (me == null)
                me = _GlobalActionIndicator;
            if (!_currentlyOpenInstanceOfAction.ContainsKey(me))
            {
                var oia = new OpenInstanceOfAction();
                if (me == _GlobalActionIndicator)
                    oia.Init(null);
                else
                    oia.Init(me);
                _currentlyOpenInstanceOfAction.Add(me, oia);
            }
            _currentlyOpenInstanceOfAction[me].BringToFront();
            // FocusAction defers the actual selection to the display queue.
            if (focusAction != null)
                _currentlyOpenInstanceOfAction[me].FocusAction(focusAction);
        }

        /// <summary>
        /// Maps each model element with an open tab to its instance; the global tab is stored under
        /// _GlobalActionIndicator.
        /// </summary>
        static Dictionary<Eco.ModelLayer.ModelElement, OpenInstanceOfAction> _currentlyOpenInstanceOfAction = new Dictionary<Eco.ModelLayer.ModelElement, OpenInstanceOfAction>();
        /// <summary>
        /// Sentinel key for the global actions tab; it is never passed to Init or shown.
        /// </summary>
        static Eco.ModelLayer.ModelElement _GlobalActionIndicator = new Eco.ModelLayer.ModelElement();

        /// <summary>
        /// One tab of the actions window: a list control on the left and detail controls stacked on
        /// the right, all bound to the eco space that was current when the tab opened.
        /// </summary>
        public class OpenInstanceOfAction
        {
            /// <summary>
            /// _eventSubs drives OnInvalidated, and _eventSubsMainMenu drives the rebuild of the
            /// global menu; each is cancelled at the start of its handler and re-subscribed during
            /// the deferred rebuild.
            /// </summary>
            Eco.Subscription.EventSubscriber _eventSubs = null;
            Eco.Subscription.EventSubscriber _eventSubsMainMenu;
            /// <summary>
            /// Null for the global actions tab; otherwise the class or Span whose actions are
            /// shown.
            /// </summary>
            Eco.ModelLayer.ModelElement _me = null;
            ViewModelWPFUserControl _wpfcontrol;
            ViewModelWPFUserControl _wpfcontrol_OneClassAction, _wpfcontrol_OneContextAction;
            ViewModelWPFUserControl _wpfcontrol_GlobalActionsRendered;
            ViewModelWPFUserControl _wpfcontrol_ActionsDefinition_WhatTheActionsDoes, _wpfcontrol_ActionsDefinition_PlacementAndLooks;
            TabItem _tabItem;
            Grid _mainGrid;
            StackPanel _mainStackPanel;
            /// <summary>
            /// Checked for Active in the invalidation handlers; once it is inactive, the whole
            /// window is torn down.
            /// </summary>
            EcoSpace _esWhenOpen;
            Grid _gridToDrawViewModelActionsIn;
            /// <summary>
            /// Drives OnInvalidateSubsViewModelOptInOut; it is created only when a column named
            /// AllActionsForAView is rendered.
            /// </summary>
            EventSubscriber _eventSubsViewModelOptInOut;
            NewActionOptinOptOutForSpan _NewActionOptinOptOutForSpan;
            TextBlock _textBlockForHeader;
            /// <summary>
            /// Sort key written by UpdateTabHeaderText; the prefixes "AAA#", "CLASS#" and
            /// "ViewModel#" make SortAllTabs order the global tab first, then classes, then
            /// ViewModels, each group by name.
            /// </summary>
            string _textForOrderBy;
            Grid _gridToDrawMainMenuIn;
            ImageBrush _viewModelImageBrush;

            /// <summary>
            /// Builds the shared window on the first call only, then adds this tab's item and
            /// controls, and finally runs OnInvalidated once so the detail panels match the current
            /// selection.
            /// </summary>
            internal void Init(Eco.ModelLayer.ModelElement me)
            {
                _me = me;
                if (_formForTabControl == null)
                {
                    _formForTabControl = new WinForms.Form();
                    _formForTabControl.Text = "Actions";
                    _formForTabControl.BackColor = System.Drawing.Color.LightYellow;
                    // The icon is read from an application resource stream, so the resource must
                    // exist in the assembly, or opening the window fails.
                    _formForTabControl.Icon = new System.Drawing.Icon(Application.GetResourceStream(new Uri("pack://application:,,,/Eco.Modlr.ModelEditor;component/Diagrams/NewImages/actions.ico")).Stream);
                    _mainContentGrid = new Grid();
                    _formForTabControl.Controls.Add(new System.Windows.Forms.Integration.ElementHost() { Child = _mainContentGrid, Dock = WinForms.DockStyle.Fill });
                    // The window placement is saved under the key "ActionsGlobal" before the tabs
                    // are torn down; passing false avoids closing a form that is already closed.
                    _formForTabControl.Closed += (s, e) =>
                    {
                        ModlrSettings.SetSettingAppWide_Window("ActionsGlobal", _formForTabControl);
                        TearDownAllTabsAndCloseWin(false);
                    };
                    // Default size only; GetSetting_Window runs at the end of this block, so a
                    // saved placement overrides it.
                    _formForTabControl.Height = 846;
                    _formForTabControl.Width = 1220;
                    _tabControl = new TabControl();
                    _mainContentGrid.Children.Add(_tabControl);
                    // The tab-based host is added collapsed, so it is never seen; it serves as the
                    // target for menu installation and for the styles generated from the model.
                    var wecp = new WECPOFTabBased();
                    _mainContentGrid.Children.Add(wecp);
                    wecp.Visibility = Visibility.Collapsed;
                    _menuHandling = new MenuHandling(GA.Singleton.GetCurrentEcoSpace());
                    wecp.InstallMenuHandling(_menuHandling);
                    _menuHandling.InitMainMenu(null, wecp, wecp, _mainContentGrid);
                    var rd = new ResourceDictionary();
                    rd.Source = new Uri("pack://application:,,,/" + typeof(NewActionHandling).Assembly.FullName + ";component/EAInformationStyles.xaml", UriKind.RelativeOrAbsolute);
                    _mainContentGrid.Resources.MergedDictionaries.Add(rd);
                    var es = GA.Singleton.GetCurrentEcoSpace();
                    var g2 = Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType());
                    _mainContentGrid.Resources.MergedDictionaries.Add(Eco.WPF.StylesInModelWPF.GenerateResourceDictionaryFromStylesInModel(g2, wecp));
                    // Attached once to the shared root grid, so the undo/redo and common shortcuts
                    // work in every tab.
                    _mainContentGrid.PreviewKeyDown += _win_PreviewKeyDown;
                    ModlrSettings.GetSetting_Window("ActionsGlobal", _formForTabControl);
                }

                // Each tab captures the eco space that is current at its creation; all its
                // controls and subscriptions use this instance.
                _esWhenOpen = GA.Singleton.GetCurrentEcoSpace();
                var gridForme = new Grid();
                var forborder = new Border() { BorderThickness = new Thickness(0), Background = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xc0)) };
                _tabItem = new TabItem();
                _tabControl.Items.Add(_tabItem);
                _tabItem.Content = gridForme;
                var cm = new ContextMenu();
                _tabItem.ContextMenu = cm;
                var cmC = new MenuItem() { Header = "Close All tabs but this" };
                var cmS = new MenuItem() { Header = "Sort tabs" };
                cm.Items.Add(cmC);
                cm.Items.Add(cmS);
                cmC.Click += (s, e) => CloseAllTabsButThis();
                cmS.Click += (s,e)=> SortAllTabs();
                gridForme.Children.Add(forborder);
                // Called for every new tab so that a hidden window shows again.
                _formForTabControl.Show();
                _mainGrid = new Grid();
                _mainGrid.Margin = new Thickness(8);
                // Three columns: the list fills the remaining width, a 3-pixel splitter follows,
                // and the detail stack starts at 700 pixels wide; dragging the splitter resizes
                // the two neighbouring columns.
                _mainGrid.ColumnDefinitions.Add(new ColumnDefinition());
                _mainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, GridUnitType.Pixel) });
                _mainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(700, GridUnitType.Pixel) });
                _mainStackPanel = new StackPanel();
                _mainGrid.Children.Add(_mainStackPanel);
                Grid.SetColumn(_mainStackPanel, 2);
                var splitter = new GridSplitter() { ResizeDirection = GridResizeDirection.Columns };
                _mainGrid.Children.Add(splitter);
                forborder.Child = _mainGrid;
                Grid.SetColumn(splitter, 1);
                splitter.Width = 3;
                splitter.ResizeBehavior = GridResizeBehavior.PreviousAndNext;
                splitter.Background = new SolidColorBrush(Colors.LightGoldenrodYellow);
                // The list control is placed directly in _mainGrid, where it stays in column 0,
                // the default column; its ViewModelName is chosen below by the kind of element.
                _wpfcontrol = DoInitOfVMControlPart("", false, true, null);
                var sp = new StackPanel() { Orientation = Orientation.Horizontal };
                _textBlockForHeader = new TextBlock() { VerticalAlignment = VerticalAlignment.Center };
                sp.Children.Add(_textBlockForHeader);
                BringToFront();
                // Picks the list ViewModel by the element's kind; any other kind of element leaves
                // the name empty.
                if (me is Eco.ModelLayer.Class)
                {
                    _wpfcontrol.ViewModelName = "ActionsDefinition_OneClassList";
                    _wpfcontrol.OnDoubleClickInGrids += (s, e) =>
                    {
                    };
                }
                else if (me is drawn.Span)
                {
                    _wpfcontrol.ViewModelName = "ActionsDefinition_OneSpanList";
                    // Span tabs route column overrides to ActionsDef_OnColumnUIOverride, which
                    // builds the per-view action area for the column named AllActionsForAView.
                    _wpfcontrol.OnColumnUIOverride += ActionsDef_OnColumnUIOverride;
                }
                else if (me == null)
                {
                    _wpfcontrol.ViewModelName = "ActionDefinition_GlobalActionsList";
                    // Global tab only: this control goes first into the detail stack, and its
                    // column override renders the global menu into the GlobalMenuRender column.
                    _wpfcontrol_GlobalActionsRendered = DoInitOfVMControlPart("ActionDefinition_GlobalActionsRendered", false, false, ActionsDef_OnColumnUIOverride);
                    _wpfcontrol_GlobalActionsRendered.Visibility = Visibility.Visible;
                    _wpfcontrol_GlobalActionsRendered.ViewModel.OnViewModelActionPopulate += ViewModel_OnViewModelActionPopulate;
                    _wpfcontrol.OnDoubleClickInGrids += (s, e) =>
                    {
                    };
                }
                var bt = new Button() { Content = "X" };
                bt.Click += (s, e) => TearDownThisTab();
                sp.Children.Add(bt);
                _tabItem.Header = sp;
                // Set after the ViewModel name is chosen; for the global tab the root is null.
                _wpfcontrol.RootObject = me;
                // The detail controls stack in call order below any control created earlier. The
                // class-action panel is capped at 175 pixels high.
                _wpfcontrol_OneClassAction = DoInitOfVMControlPart("ActionsDefinition_ClassAction", false, false, null);
                _wpfcontrol_OneClassAction.MaxHeight = 175;
                _wpfcontrol_OneClassAction.OnDoubleClickInGrids += (s, e) => 
                {
                    // A double-click on a Span, or on a Nesting that carries a Span, opens the
                    // ViewModel editor for that Span; other elements are ignored.
                    Span span = null;
                    if (e.Element != null)
                    {
                        span = e.Element.AsObject as Span;
                        if (e.Element.AsObject is Nesting)
                            span = (e.Element.AsObject as Nesting).Span;
                        if (span != null)
                            ModlrLogic.ShowViewModelEditor(span, "");
                    }
                };
                _wpfcontrol_OneContextAction = DoInitOfVMControlPart("ActionsDefinition_OneViewModelAction", false, false, null);
                _wpfcontrol_ActionsDefinition_WhatTheActionsDoes = DoInitOfVMControlPart("ActionsDefinition_WhatTheActionsDoes", true, false, null);
                _wpfcontrol_ActionsDefinition_WhatTheActionsDoes.OnDoubleClickInGrids += (s, e) =>
                {
                };
                _wpfcontrol_ActionsDefinition_PlacementAndLooks = DoInitOfVMControlPart("ActionsDefinition_PlacementAndLooks", true, false, ActionsDef_OnColumnUIOverride);
                _wpfcontrol_ActionsDefinition_PlacementAndLooks.OnDoubleClickInGrids += (s, e) =>
                {
                };
                // The detail panels stay hidden until OnInvalidated finds a selected action.
                _wpfcontrol_OneClassAction.Visibility = Visibility.Collapsed;
                _wpfcontrol_OneContextAction.Visibility = Visibility.Collapsed;
                _wpfcontrol_ActionsDefinition_WhatTheActionsDoes.Visibility = Visibility.Collapsed;
                _wpfcontrol_ActionsDefinition_PlacementAndLooks.Visibility = Visibility.Collapsed;
                // Every control builds its context menus through the shared MenuHandling instead
                // of the default auto-form action.
                _wpfcontrol.ViewModel.OnViewModelActionPopulate += ViewModel_OnViewModelActionPopulate;
                _wpfcontrol_OneClassAction.ViewModel.OnViewModelActionPopulate += ViewModel_OnViewModelActionPopulate;
                _wpfcontrol_OneContextAction.ViewModel.OnViewModelActionPopulate += ViewModel_OnViewModelActionPopulate;
                _wpfcontrol_ActionsDefinition_PlacementAndLooks.ViewModel.OnViewModelActionPopulate += ViewModel_OnViewModelActionPopulate;
                _wpfcontrol_ActionsDefinition_WhatTheActionsDoes.ViewModel.OnViewModelActionPopulate += ViewModel_OnViewModelActionPopulate;
                _wpfcontrol_ActionsDefinition_WhatTheActionsDoes.ViewModel.OnViewModelActionExecute += (s, e) =>
                {
                    // The TaggedValues column opens the tagged value editor for the element behind
                    // that column's class handle and suppresses the standard action; every other
                    // column keeps it.
                    if (e.ViewModelColumn.Name == "TaggedValues")
                    {
                        ModlrLogic.ShowTaggedValueEditor(e.ViewModelColumn.ViewModelClass.Handle.Element.AsObject as Eco.ModelLayer.ModelElement);
                        e.ContinueWithStandardImplementation = false;
                    }
                    else
                        e.ContinueWithStandardImplementation = true;
                };
                // Must exist before the first OnInvalidated, which cancels it and re-subscribes on
                // every run.
                _eventSubs = new EventSubscriber();
                _eventSubs.Receive += (s, e) => OnInvalidated();
                OnInvalidated();
            }

            /// <summary>
            /// Derives the header and sort key from the element's kind and current name; for a
            /// class named Order this gives "Actions on Class Order" and "CLASS#Order". It is
            /// called from BringToFront, so a renamed element shows its new name when the tab is
            /// raised again.
            /// </summary>
            void UpdateTabHeaderText()
            {
                if (_me is Eco.ModelLayer.Class)
                {
                    _textBlockForHeader.Text = "Actions on Class " + (_me as Eco.ModelLayer.Class).Name;
                    _textForOrderBy = "CLASS#" + (_me as Eco.ModelLayer.Class).Name;
                }
                else if (_me is drawn.Span)
                {
                    _textBlockForHeader.Text = "Actions in ViewModel " + (_me as drawn.Span).Name;
                    _textForOrderBy = "ViewModel#" + (_me as drawn.Span).Name;
                }
                else if (_me==null)
                {
                    _textBlockForHeader.Text = "Global Actions";
                    _textForOrderBy = "AAA#";
                }
            }

            /// <summary>
            /// Copies every open instance, sorts them by _textForOrderBy, then clears the tab
            /// control and re-adds the existing TabItems in that order; the dictionary and the tab
            /// contents are unchanged.
            /// </summary>
            void SortAllTabs()
            {
                var tmpForSort = new List<OpenInstanceOfAction>();
                foreach (var oiact in _currentlyOpenInstanceOfAction.Values)
                {
                    tmpForSort.Add(oiact);
                }
                tmpForSort.Sort((a, b) =>
                {
                    return String.Compare(a._textForOrderBy, b._textForOrderBy);
                });
                _tabControl.Items.Clear();
                foreach (var oiact in tmpForSort)
                {
                    _tabControl.Items.Add(oiact._tabItem);
                }
            }

            /// <summary>
            /// Works on a snapshot, because each TearDownThisTab removes its entry from the
            /// dictionary; this tab is skipped and stays open.
            /// </summary>
            void CloseAllTabsButThis()
            {
                foreach (var oiact in _currentlyOpenInstanceOfAction.Values.ToArray())
                {
                    if (oiact != this)
                    {
                        oiact.TearDownThisTab();
                    }
                }
            }

            /// <summary>
            /// Dispatches on the column's RuntimeName; only DrawnSymbol, GlobalMenuRender and
            /// AllActionsForAView get custom UI, and other columns keep the default rendering.
            /// </summary>
            private void ActionsDef_OnColumnUIOverride(object sender, OnColumnUIOverrideArgs e)
            {
                if (e.ViewModelColumn.RuntimeName == "DrawnSymbol")
                {
                    SymbolGetter.ManageDrawingOfSymbolFromColumnUIOverride(e, (sender as ViewModelWPFUserControl).LayoutGrid);
                }
                else if (e.ViewModelColumn.RuntimeName == "GlobalMenuRender")
                {
                    // Takes the grid the column spawned as its "control" artifact as the target
                    // that OnInvalidateMainMenu fills.
                    _gridToDrawMainMenuIn = e.ViewModelColumn.SpawnedArtifacts["control"] as Grid;
                    _eventSubsMainMenu = new EventSubscriber();
                    _eventSubsMainMenu.Receive += (s, ee) => OnInvalidateMainMenu();
                    OnInvalidateMainMenu();
                }
                else if (e.ViewModelColumn.RuntimeName == "AllActionsForAView")
                {
                    // Wraps a top-aligned grid in an auto-scrolling viewer inside the column's
                    // spawned grid; UpdateActionsArea draws into that grid.
                    var gridExt = e.ViewModelColumn.SpawnedArtifacts["control"] as Grid;
                    var scr = new ScrollViewer() { VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
                    _gridToDrawViewModelActionsIn = new Grid() { VerticalAlignment = VerticalAlignment.Top };
                    gridExt.Children.Add(scr);
                    scr.Content = _gridToDrawViewModelActionsIn;
                    _eventSubsViewModelOptInOut = new EventSubscriber();
                    _NewActionOptinOptOutForSpan = new NewActionOptinOptOutForSpan(_esWhenOpen, false);
                    // A selected action is written into vCurrent_AllActions, which OnInvalidated
                    // reads back to show the details. A ContextAction whose ViewModelContext is a
                    // different Span from this tab's element is ignored.
                    _NewActionOptinOptOutForSpan.OnActionSelected += (s, arg) =>
                    {
                        if (s is AbstractAction)
                        {
                            if (s is ContextAction && (s as ContextAction).ViewModelContext != _me as drawn.Span)
                                return;
                            _wpfcontrol.ViewModel.SetOclVariableValueFromName("vCurrent_AllActions", (s as AbstractAction).AsIObject());
                        }
                    };
                    _eventSubsViewModelOptInOut.Receive += (s, ee) => OnInvalidateSubsViewModelOptInOut();
                    OnInvalidateSubsViewModelOptInOut();
                }
            }

            /// <summary>
            /// Signals that arrive while InsideUpdateActionsArea is true are dropped, without
            /// cancelling or rescheduling anything.
            /// </summary>
            void OnInvalidateSubsViewModelOptInOut()
            {
                if (_NewActionOptinOptOutForSpan.InsideUpdateActionsArea)
                    return;
                _eventSubsViewModelOptInOut.CancelAllSubscriptions();
                // Runs on the display queue inside a StartSubscribe scope on
                // _eventSubsViewModelOptInOut, so values read during UpdateActionsArea re-trigger
                // this method when they change.
                new DisplayQueueThis(() =>
                {
                    using (_esWhenOpen.GetEcoService<IAutoSubscriptionService>().StartSubscribe(_eventSubsViewModelOptInOut.AsISubscriber, ""))
                    {
                        _NewActionOptinOptOutForSpan.UpdateActionsArea(_gridToDrawViewModelActionsIn, _me as drawn.Span,true, null);
                    }
                });
            }

            /// <summary>
            /// Loads the ViewModel icon on first use and caches it, so every menu button built
            /// later reuses the same brush.
            /// </summary>
            private ImageBrush GetViewModelImageBrush()
            {
                if (_viewModelImageBrush == null)
                {
                    BitmapImage myBitmapImage = new BitmapImage();
                    myBitmapImage.BeginInit();
                    myBitmapImage.UriSource = new Uri("pack://application:,,,/Eco.Modlr.ModelEditor;component/Diagrams/NewImages/viewmodel.ico");
                    myBitmapImage.EndInit();
                    _viewModelImageBrush = new ImageBrush(myBitmapImage);
                }
                return _viewModelImageBrush;
            }

            private ImageBrush GetViewModelLiveEditImageBrush()
            {
                if (_viewModelImageBrush == null)
                {
                    BitmapImage myBitmapImage = new BitmapImage();
                    myBitmapImage.BeginInit();
                    myBitmapImage.UriSource = new Uri("pack://application:,,,/Eco.Modlr.ModelEditor;component/Diagrams/NewImages/viewmodelLiveEdit.png");
                    myBitmapImage.EndInit();
                    _viewModelImageBrush = new ImageBrush(myBitmapImage);
                }
                return _viewModelImageBrush;
            }

            /// <summary>
            /// Rebuilds the global actions menu from scratch. If the eco space is no longer active
            /// or this tab's element was deleted, the whole window is torn down instead.
            /// </summary>
            void OnInvalidateMainMenu()
            {
                _eventSubsMainMenu.CancelAllSubscriptions();
                if (!_esWhenOpen.Active || (_me != null && _me.AsIObject().Deleted))
                {
                    TearDownAllTabsAndCloseWin(true);
                    return;
                }
                new DisplayQueueThis(() =>
                {
                    // Checked again at run time, because TearDownThisTab nulls the grid and the
                    // eco space may have been deactivated before the queued work runs.
                    if (_esWhenOpen.Active && _gridToDrawMainMenuIn != null)
                    {
                        using (_esWhenOpen.GetEcoService<IAutoSubscriptionService>().StartSubscribe(_eventSubsMainMenu.AsISubscriber, ""))
                        {
                            // Read inside the subscription scope, so adding or removing a
                            // GlobalAction triggers another rebuild.
                            IEcoList<GlobalAction> gas = _esWhenOpen.GetExtentService().AllInstances<GlobalAction>();
                            _gridToDrawMainMenuIn.Children.Clear();
                            var menu = new Menu();
                            menu.Margin = new Thickness(5);
                            _gridToDrawMainMenuIn.Children.Add(menu);
                            var liai = new List<GlobalActionWork>();
                            foreach (var ga in gas)
                            {
                                var gaw = new GlobalActionWork();
                                gaw.A = ga;
                                // Each action is sorted by EffectiveSortOrder and placed at the
                                // path "MenuGroup/Name", or at just its Name when it has no menu
                                // group.
                                gaw.SortStr = ga.EffectiveSortOrder;
                                gaw.PlaceStr = ga.Name;
                                if (ga.MenuGroup != null)
                                    gaw.PlaceStr = ga.MenuGroup.Name + "/" + gaw.PlaceStr;
                                gaw.PlaceStrOrg = gaw.PlaceStr;
                                liai.Add(gaw);
                            }
                            liai.Sort((a,b)=> {
                                return a.SortStr.CompareTo(b.SortStr);
                            });
                            // Menu items are keyed by their cumulative path. For "File/Save" the
                            // keys are "/File" and "/File/Save"; a later "File/Open" reuses the
                            // "/File" item and only adds "/File/Open" under it.
                            var dic = new Dictionary<string, MenuItem>();
                            foreach (var gwa in liai)
                            {
                                string[] path = gwa.PlaceStr.Split('/');
                                string dicnam = "";
                                MenuItem lastmi = null;
                                foreach (var pathn in path)
                                {
                                    dicnam = dicnam + "/" + pathn;
                                    MenuItem mi;
                                    if (!dic.TryGetValue(dicnam, out mi))
                                    {
                                        mi = new MenuItem();
                                        var sp = new StackPanel() { Orientation = Orientation.Horizontal };
                                        sp.Children.Add(new TextBlock() { Text = pathn });
                                        mi.Header = sp;
                                        // A new item's Tag is its action's DividerGroupTag, so a
                                        // group item takes the tag of the first action sorted into
                                        // it. A separator goes before a new child when the
                                        // previous sibling's tag differs. A previous sibling whose
                                        // Tag is not a string never gets a separator.
                                        mi.Tag = gwa.A.DividerGroupTag;
                                        dic.Add(dicnam, mi);
                                        if (lastmi != null)
                                        {
                                            if (lastmi.Items.Count > 0)
                                            {
                                                var pmi = lastmi.Items[lastmi.Items.Count - 1] as MenuItem;
                                                if (pmi!=null && pmi.Tag is string && (pmi.Tag as string).CompareTo(mi.Tag) != 0)
                                                {
                                                    lastmi.Items.Add(new Separator());
                                                }
                                            }
                                            lastmi.Items.Add(mi);
                                        }
                                        else
                                            menu.Items.Add(mi);
                                    }
                                    lastmi = mi;
                                }
                                // After the loop, lastmi is the item for the last path segment,
                                // which represents the action itself.
                                if (lastmi != null)
                                {
                                    lastmi.Click += (s, e) =>
                                    {
                                        // Selecting the item stores the action in
                                        // vCurrent_AllActions, which OnInvalidated picks up to
                                        // show its details.
                                        _wpfcontrol.ViewModel.SetOclVariableValueFromName("vCurrent_AllActions", gwa.A.AsIObject());
                                    };
                                    if (gwa.A.Symbol != null)
                                    {
                                        var gr = new Grid() { Height = 10,Width=10 };
                                        lastmi.Icon = gr;
                                        SymbolGetter sg = new SymbolGetter(gr);
                                        sg.Convert(gwa.A.Symbol, null, null, null);
                                    }
                                    if (gwa.A.BringUpViewModel != null)
                                    {
                                        // The button opens the action's ViewModel editor, then
                                        // walks up the Parent chain closing each open submenu so
                                        // the menu collapses.
                                        var bt = new Button() { Content = new Grid() { Width=10,Height=10,Background= GetViewModelImageBrush() } };
                                        bt.Click += (s, e) =>
                                        {
                                            if (gwa.A.BringUpViewModel != null)
                                                ModlrLogic.ShowViewModelEditor(gwa.A.BringUpViewModel, "");
                                            MenuItem pmi = lastmi.Parent as MenuItem;
                                            while (pmi != null)
                                            {
                                                pmi.IsSubmenuOpen = false;
                                                pmi = pmi.Parent as MenuItem;
                                            }
                                        };
                                        (lastmi.Header as StackPanel).Children.Add(bt);
                                    }
                                    // The access group names are evaluated and subscribed on the
                                    // main-menu subscriber, so renaming a group rebuilds the menu.
                                    if (gwa.A.AccessGroups.Count > 0)
                                    {
                                        (lastmi.Header as StackPanel).Children.Add(new TextBlock() { Text = " AG: "+_esWhenOpen.GetOclService().EvaluateAndSubscribe(gwa.A.AsIObject(), "self.AccessGroups.Name->ascommalist", _eventSubsMainMenu.AsISubscriber, _eventSubsMainMenu.AsISubscriber).GetValue<string>() });
                                    }
                                }
                            }
                        }
                    }
                });
            }

            /// <summary>
            /// Forwards keys from the shared root grid to the common undo/redo and shortcut
            /// handling.
            /// </summary>
            private void _win_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
            {
                ModlrLogic.HandleUndoRedoAndCommonKeyboardshortcuts(e);
            }

            /// <summary>
            /// Creates a ViewModel control over a rounded, semi-transparent white backdrop. The
            /// list control goes into _mainGrid, and every other control is appended to the
            /// right-hand stack, so call order sets the vertical order. A stacked control's layout
            /// grid width is bound one-way to the stack's ActualWidth, so it follows the splitter.
            /// </summary>
            ViewModelWPFUserControl DoInitOfVMControlPart(string v, bool makeitscrollwhenlarge, bool isListPosition, Action<object, OnColumnUIOverrideArgs> thecolumnuioverride)
            {
                var res = new ViewModelWPFUserControl();
                res.Margin = new Thickness(3);
                res.ViewModelName = v;
                res.SetEcoSpace(_esWhenOpen);
                var gridForCVPart = new Grid();
                var rectLighter = new System.Windows.Shapes.Rectangle();
                rectLighter.RadiusX = 8;
                rectLighter.RadiusY = 8;
                rectLighter.Fill = new SolidColorBrush( Color.FromArgb(140, 255, 255, 255));
                rectLighter.Margin = new Thickness(3);
                gridForCVPart.Children.Add(rectLighter);
                gridForCVPart.Children.Add(res);
                res.VerticalAlignment = VerticalAlignment.Stretch;
                if (isListPosition)
                    gridForCVPart.VerticalAlignment = VerticalAlignment.Stretch;
                else
                    gridForCVPart.VerticalAlignment = VerticalAlignment.Top;
                if (isListPosition)
                    _mainGrid.Children.Add(gridForCVPart);
                else
                    _mainStackPanel.Children.Add(gridForCVPart);
                if (thecolumnuioverride != null)
                    res.OnColumnUIOverride += thecolumnuioverride.Invoke;
                if (!isListPosition)
                {
                    Binding b = new Binding();
                    b.Source = _mainStackPanel;
                    b.Path = new PropertyPath("ActualWidth");
                    b.Mode = BindingMode.OneWay;
                    res.LayoutGrid.SetBinding(Grid.WidthProperty,b);
                    res.UpdateLayout();
                }
                return res;
            }



            /// <summary>
            /// Fills the context menu through the shared MenuHandling, but only when the root
            /// column has spawned a "control" element to anchor it; the auto-form action is always
            /// turned off.
            /// </summary>
            private void ViewModel_OnViewModelActionPopulate(object sender, OnViewModelActionPopulateEventArgs e)
            {
                if (e.ViewModelClassToPerformActionOn.RootColumn != null  && e.ViewModelClassToPerformActionOn.RootColumn.SpawnedArtifacts.ContainsKey("control"))
                {
                    var c = e.ViewModelClassToPerformActionOn.RootColumn.SpawnedArtifacts["control"] as FrameworkElement;
                    _menuHandling.ContextMenuPopulateBasedOnViewModelClass(e.ViewModelClassToPerformActionOn, c, e.UntypedMenuToFill as ContextMenu);
                }
                e.AddAutoFormAction = false;
            }

            /// <summary>
            /// Removes the dictionary entry first, then cancels every subscriber so no further
            /// rebuild runs for this tab, tears down each control, and removes the tab item.
            /// </summary>
            public void TearDownThisTab()
            {
                TearDown(_me);
                if (_eventSubs != null)
                    _eventSubs.CancelAllSubscriptions();
                // A main-menu rebuild that is already queued finds the grid null and does nothing.
                _gridToDrawMainMenuIn = null;
                if (_eventSubsMainMenu != null)
                    _eventSubsMainMenu.CancelAllSubscriptions();
                if (_eventSubsViewModelOptInOut != null)
                    _eventSubsViewModelOptInOut.CancelAllSubscriptions();
                _wpfcontrol.Teardown();
                _wpfcontrol_OneClassAction.Teardown();
                _wpfcontrol_OneContextAction.Teardown();
                if (_wpfcontrol_GlobalActionsRendered != null)
                    _wpfcontrol_GlobalActionsRendered.Teardown();
                _wpfcontrol_ActionsDefinition_PlacementAndLooks.Teardown();
                _wpfcontrol_ActionsDefinition_WhatTheActionsDoes.Teardown();
                _tabControl.Items.Remove(_tabItem);
                // When no tab is left, closing the window is queued on the display queue rather
                // than run inside this teardown.
                if (_tabControl.Items.Count == 0)
                {
                    new DisplayQueueThis(() =>
                    {
                        CloseAllActionWins();
                    });
                }
            }

            /// <summary>
            /// Closes the whole window when the eco space is inactive, and only this tab when its
            /// element was deleted. Otherwise it defers reading vCurrent_AllActions with the list
            /// control's external variables and shows the matching detail panels.
            /// </summary>
            void OnInvalidated()
            {
                _eventSubs.CancelAllSubscriptions();
                if (!_esWhenOpen.Active)
                {
                    TearDownAllTabsAndCloseWin(true);
                    return;
                }
                if (_me != null && _me.AsIObject().Deleted)
                {
                    TearDownThisTab();
                    return;
                }
                new DisplayQueueThis(() =>
                {
                    IObject c = null;
                    if (_me != null)
                        c = _me.AsIObject();
                    // Evaluated with this tab's element as context, or null for the global tab,
                    // and subscribed on _eventSubs, so a new selection runs OnInvalidated again.
                    var selected = GA.Singleton.GetCurrentEcoSpace().Ocl.EvaluateAndSubscribe(c, _wpfcontrol.ViewModel.GetIExternalVariableList(), "vCurrent_AllActions", _eventSubs.AsISubscriber, _eventSubs.AsISubscriber).GetValue<AbstractAction>();
                    // Subscribing to the element itself also re-runs this handler when the element
                    // changes, which is how deletion reaches the check above.
                    if (c!= null)
                        c.SubscribeToValue(_eventSubs.AsISubscriber);
                    if (selected != null && !selected.AsIObject().Deleted)
                    {
                        // A ClassAction shows the class detail and a ContextAction the context
                        // detail; any other kind of action shows neither. The hidden panel's root
                        // is cleared so it stops tracking the old selection.
                        if (selected is ClassAction)
                        {
                            _wpfcontrol_OneContextAction.RootObject = null;
                            _wpfcontrol_OneClassAction.Visibility = Visibility.Visible;
                            _wpfcontrol_OneContextAction.Visibility = Visibility.Collapsed;
                            _wpfcontrol_OneClassAction.RootObject = selected;
                        }
                        else if (selected is ContextAction)
                        {
                            _wpfcontrol_OneClassAction.RootObject = null;
                            _wpfcontrol_OneClassAction.Visibility = Visibility.Collapsed;
                            _wpfcontrol_OneContextAction.Visibility = Visibility.Visible;
                            _wpfcontrol_OneContextAction.RootObject = selected;
                        }
                        else
                        {
                            _wpfcontrol_OneClassAction.RootObject = null;
                            _wpfcontrol_OneContextAction.RootObject = null;
                            _wpfcontrol_OneClassAction.Visibility = Visibility.Collapsed;
                            _wpfcontrol_OneContextAction.Visibility = Visibility.Collapsed;
                        }
                        // These two panels are shown for any selected action that is not deleted,
                        // whatever its kind.
                        _wpfcontrol_ActionsDefinition_WhatTheActionsDoes.Visibility = Visibility.Visible;
                        _wpfcontrol_ActionsDefinition_PlacementAndLooks.Visibility = Visibility.Visible;
                        _wpfcontrol_ActionsDefinition_WhatTheActionsDoes.RootObject = selected;
                        _wpfcontrol_ActionsDefinition_PlacementAndLooks.RootObject = selected;
                    }
                    else
                    {
                        _wpfcontrol_ActionsDefinition_WhatTheActionsDoes.Visibility = Visibility.Collapsed;
                        _wpfcontrol_ActionsDefinition_PlacementAndLooks.Visibility = Visibility.Collapsed;
                    }
                });

            }

            /// <summary>
            /// Restores a minimized window, raises and focuses it, selects this tab and refreshes
            /// its header from the element's current name.
            /// </summary>
            internal void BringToFront()
            {
                _formForTabControl.WindowState = WinForms.FormWindowState.Normal;
                _formForTabControl.BringToFront();
                _formForTabControl.Focus();
                _tabControl.SelectedItem = _tabItem;
                UpdateTabHeaderText();
            }

            /// <summary>
            /// Selecting the action and the tab is queued on the display queue; the null checks
            /// inside run at that later time.
            /// </summary>
            internal void FocusAction(AbstractAction focusAction)
            {
                if (focusAction != null)
                {
                    new DisplayQueueThis(() =>
                    {
                        if (focusAction != null && _wpfcontrol!=null && _wpfcontrol.ViewModel!=null)
                        {
                            _wpfcontrol.ViewModel.SetOclVariableValueFromName("vCurrent_AllActions", focusAction.AsIObject());
                            _tabControl.SelectedItem = _tabItem;
                        }
                    });
                }
            }

            /// <summary>
            /// Holds one global action with its sort key and slash-separated menu path while the
            /// menu is rebuilt.
            /// </summary>
            public class GlobalActionWork
            {
                public GlobalAction A;
                public string SortStr;
                public string PlaceStr;
                public string PlaceStrOrg;
            }
        }
    }
}
