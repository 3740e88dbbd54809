/*
 * Drives one tab-based screen. The constructor binds a ViewModelWPFUserControl to an EcoSpace,
 * registers the screen with the window environment, and hooks grids, pick-list combo boxes, keys
 * and view model events. Dirty-list changes, constraint results and newly loaded objects arrive
 * through Eco subscribers. They are deferred with DisplayQueueThis or the WPF dispatcher and meet
 * in UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot_Async. That method sets the tab header,
 * rebuilds the shared side command panels from freshly populated context menus, and closes the tab
 * once a supervised root object is deleted. Seeker screens also run searches through SearchLogic
 * and append newly created matching objects to vSeekerResult. Pending, re-entry and re-arm flags
 * keep these deferred updates from stacking up, and TearDown releases menus, commands and the
 * environment and screen references.
 */
using System;
using System.Collections.Generic;
using Eco.Ocl.Support;
using WECPOFLogic;
using Eco.Handles;
using Eco.WPF;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.WPF;
using System.Windows;
using Eco.ObjectRepresentation;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using Eco.UmlRt;
using Eco.Actions.Runtime;
using System.Windows.Automation;
using System.Windows.Threading;
using Eco.Services;
using Eco.Support;
using System.Diagnostics;
using System.Collections.Specialized;


namespace WECPOFLogic
{
   /// <summary>
   /// One instance serves one screen. The fields at the end of the class (flags, subscribers,
   /// cached panels and lookup dictionaries) are shared by the event handlers above, so a change to
   /// one handler's flag use affects the others.
   /// </summary>
   public class WECPOFCommonTabBasedScreenLogic
   {
      /// <summary>
      /// Order matters here. ViewModel is inspected only after the EcoSpace type, view model name
      /// and EcoSpace have been assigned to the control. All grid, menu and key hooks are wired
      /// before the first header refresh and constraint check at the end, so those first passes see
      /// fully hooked controls.
      /// </summary>
      public WECPOFCommonTabBasedScreenLogic(IWECPOFWindowEnvironment winEnv, EcoSpace es, string viewmodelname, ViewModelWPFUserControl viewModelUC, WECPOFTabBasedScreen WECPOFTabBasedScreen)
      {
         // _subsForDirty_Receive both re-subscribes this subscriber and refreshes the header.
         // Queuing one initial call starts that cycle without waiting for a first dirty-list
         // change.
         _subsForDirty = new Eco.Subscription.EventSubscriber();
         _subsForDirty.Receive += _subsForDirty_Receive;
         new DisplayQueueThis(()=>_subsForDirty_Receive(null,null));

         _winEnv = winEnv;
         _es = es;
         this.viewModelUC=viewModelUC;

         // This subscriber's Receive schedules a new CheckConstraints only while
         // _subsForConstraintsUpdated is true. CheckConstraints re-subscribes it to whatever the
         // constraints depend on.
         _subsForConstraints=new Eco.Subscription.EventSubscriber();
         _subsForConstraints.Receive += _subsForConstraints_Receive;

         _WECPOFTabBasedScreen = WECPOFTabBasedScreen;         

         _WECPOFTabBasedScreen.UserControl.LayoutGrid.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(_WECPOFTabBasedScreen_MouseLeftButtonDown);
         
         // Alpha 250 of 255 gives an almost opaque white. A non-null brush makes the whole grid
         // area hit-testable in WPF, so the MouseLeftButtonDown hook above also fires on empty
         // space.
         _WECPOFTabBasedScreen.UserControl.LayoutGrid.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(250, 255, 255, 255));

         viewModelUC.EcoSpaceType = es.GetType();
         viewModelUC.ViewModelName = viewmodelname;
         viewModelUC.SetEcoSpace(es);
         _winEnv.AddWindow(_WECPOFTabBasedScreen);

          if (viewModelUC.ViewModel!=null)
          {
             // The root starts as a typed null reference of the root view model class's type. The
             // view model therefore knows its root type before any real object is assigned.
             viewModelUC.RootObject = Eco.Services.EcoServiceHelper.GetVariableFactoryService(es).CreateTypedNullReference(viewModelUC.ViewModel.RootViewModelClass.IClass as IClass);
             viewModelUC.ViewModel.OnViewModelActionExecute += ViewModel_OnViewModelActionExecute;
             viewModelUC.ViewModel.OnViewModelActionPopulate += ViewModel_OnViewModelActionPopulate;
             viewModelUC.ViewModel.OnSelfVMSearch += ViewModel_OnSelfVMSearch;
             viewModelUC.ViewModel.OnBringUpViewPreview += ViewModel_OnBringUpViewPreview;
          }

         viewModelUC.OnDoubleClickInGrids += viewModelWPFUserControl1_OnDoubleClickInGrids;

         // Menu buttons on the control rebuild their context menu each time they populate, using
         // the same path as grid menus, so the shown items reflect the current objects.
         viewModelUC.OnPopulateMenuButton+=(object s, OnPopulateMenuButtonArgs args) =>
         {
            ReCreateContextMenu(args.ContextMenu, args.ViewModelClass);
         };
         
          // Registers an empty menu for the root class. It is torn down and cleared together with
          // the grid menus in TearDown.
          if (_winEnv.MenuHandling!=null&&viewModelUC.ViewModel!=null)
          {
             _spawnedMenus.Add(new ContextMenu(), viewModelUC.ViewModel.RootViewModelClass);
          }

          if (viewModelUC.ViewModel!=null)
          {                
             viewModelUC.ViewModel.OnVariableChanged += ViewModel_OnVariableChanged;
             viewModelUC.KeyDown += viewModelUC_KeyDown;

             // For each view model class, the loop does several things: it detects seeker usage,
             // collects classes whose actions always show, hooks grids for menus, focus,
             // selection, Return/F4 keys and new rows, and hooks pick-list combo boxes on non-grid
             // classes.
             foreach (ViewModelClass vc in viewModelUC.ViewModel.AllViewModelClasses.Values)
             {                              
                if (vc.UsedForSeekerColumns) 
                {
                   IsSeeker =true;
                   // The ExecuteOnInitialShow tag counts only when its value lower-cased equals
                   // "true". A missing tag, a null value or any other text leaves
                   // HasExecuteOnInitialShow false. IsSeeker becomes true if any class is used for
                   // seeker columns.
                   ITaggedValue tv=vc.TaggedValues.GetItemByTag(EcoTaggedValues.ExecuteOnInitialShow.Tag);
                   if (tv!=null&&tv.Value!=null&&tv.Value.ToLower()=="true")
                      HasExecuteOnInitialShow=true;
                }

                if (vc.AlwaysShowActions) _viewModelClassesThatAlwaysShouldShowCommands.Add(vc);

                if (vc.DisplayAsGrid)
                {
                   // Only a "grid" artifact that is a Control is hooked. Any other artifact type
                   // makes the `as` cast yield null, and it is skipped.
                   if (vc.RootColumn.SpawnedArtifacts.ContainsKey("grid"))
                   {
                      Control grid = vc.RootColumn.SpawnedArtifacts["grid"] as Control;

                      if (grid != null)
                      {
                         ContextMenu cm = grid.ContextMenu;
                         // ContextMenuOpening is hooked for every grid, but a menu is registered
                         // in _spawnedMenus only when the grid actually has one.
                         // c_ContextMenuOpening and DoContextButtons look classes up by that menu.
                         grid.ContextMenuOpening += new ContextMenuEventHandler(c_ContextMenuOpening);
                         if (cm != null)
                            _spawnedMenus.Add(cm, vc);
                         
                         // Focus tracking feeds _bestguessfocusedcontrol, which decides whose
                         // commands DoContextButtons adds to the side panel.
                         grid.GotFocus += new RoutedEventHandler(c_GotFocus);

                         if (grid is DataGrid)
                         {
                            (grid as DataGrid).SelectionChanged += new SelectionChangedEventHandler(WECPOFTabBasedScreen_SelectionChanged);
                            (grid as DataGrid).PreviewKeyDown += WECPOFCommonTabBasedScreenLogic_PreViewKeyDownInGrid;
                            // Rows added to this grid's items get selected and scrolled into view
                            // by WECPOFCommonTabBasedScreenLogic_CollectionChanged.
                            HookItemsSourceChanges(grid as DataGrid);
                         }
                      }
                   }
                }
                else
                {
                   foreach (ViewModelColumn vcolumn in vc.Columns)
                   {                      
                      // Only combo boxes that back a pick list through a detail association are
                      // hooked. Their menu is mapped to that association's class, so opening it
                      // shows the associated class's commands.
                      if (vcolumn.SpawnedArtifacts.ContainsKey("control") && vcolumn.SpawnedArtifacts["control"] is ComboBox)
                      {
                         if (vcolumn.ColumnForPickList != null && vcolumn.ColumnForPickList.DetailAssociation != null) 
                         {
                            Control cntrl = vcolumn.SpawnedArtifacts["control"] as Control;
                            if (cntrl != null) 
                            {
                               ContextMenu cm = cntrl.ContextMenu;
                               if (cm!=null)
                               {
                                  cntrl.ContextMenuOpening += new ContextMenuEventHandler(c_ContextMenuOpening);
                                  _spawnedMenus.Add(cm, vcolumn.ColumnForPickList.DetailAssociation);
                               }
                               if(cntrl is ComboBox) (cntrl as ComboBox).SelectionChanged += new SelectionChangedEventHandler(WECPOFTabBasedScreen_SelectionChanged);
                            }
                         }
                      }
                      // Runs once for every column of a non-grid class, passing null as the target
                      // menu.
                      _winEnv.MenuHandling.ContextMenuPopulateBasedOnViewModelClass(vc, _WECPOFTabBasedScreen, null);
                   }
                }
             }

             // Every menu button starts hidden. DoButtonsForOneViewModelClass later makes a
             // class's buttons visible only when that class yields at least one visible action.
             foreach (List<Button> l in this.viewModelUC.MenuButtonDictionary.Values)
             {
                foreach (Button b in l)
                {
                   b.Visibility = Visibility.Hidden;
                }
             }
          }
         
         _bestguessfocusedcontrol = null;          
         // The first header and button pass runs synchronously, not through the dispatcher queue.
         UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot_Async();

         if (IsSeeker) DoSpecialSeekerSubscriptionOnNewObjects();
         // _subsForConstraintsUpdated starts as true, so this direct call schedules the first
         // CheckConstraints.
         _subsForConstraints_Receive(null, null);
      }

      /// <summary>
      /// Reuses the hooks made by the constructor. Only the environment, the EcoSpace, the
      /// supervised root and the focus guess are reset, and the window is registered again.
      /// </summary>
      internal void ReInitForNewShow(IWECPOFWindowEnvironment winEnv, EcoSpace es, string viewmodelname, ViewModelWPFUserControl viewModelUC, WECPOFTabBasedScreen wECPOFTabBasedScreen)
      {
         _winEnv = winEnv;
         _es = es;
         viewModelUC.SetEcoSpace(es);
         _winEnv.AddWindow(_WECPOFTabBasedScreen);
         
         _bestguessfocusedcontrol = null;

         _rootobjectToSuperwise = null;
         _bestguessfocusedcontrol = null;
         UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot_Async();
         // Forcing the flag to true makes the next call schedule a fresh constraint check, even if
         // the previous check cycle had not re-armed it.
         _subsForConstraintsUpdated = true;
         _subsForConstraints_Receive(null, null);
      }

      private void ViewModel_OnSelfVMSearch(object sender, System.EventArgs e)
      {
         ExecuteSearch_TheActualSelfVMCallback();
      }

      /// <summary>
      /// The flag works as a one-shot latch. It is cleared here and set again only at the end of
      /// CheckConstraints, so any number of notifications between two checks schedule just one
      /// recheck. Notifications raised while CheckConstraints itself subscribes are ignored through
      /// _currentlyUpdatingConstraints. Cancelling first drops the old subscriptions, and the new
      /// check re-subscribes.
      /// </summary>
      void _subsForConstraints_Receive(object sender, System.EventArgs e)
      {
         if (_currentlyUpdatingConstraints) return;
         if (_subsForConstraintsUpdated)
         {
            _subsForConstraintsUpdated = false;
            _subsForConstraints.CancelAllSubscriptions();
            new DisplayQueueThis(()=>CheckConstraints());
         }
      }

      /// <summary>
      /// Watches all loaded instances of the seeker result's class, found by class name. Loading or
      /// creating such objects raises ValueChanged, which triggers a scan for new objects. Nothing
      /// is hooked if vSeekerResult is not an object list.
      /// </summary>
      private void DoSpecialSeekerSubscriptionOnNewObjects()
      {
         IObjectList result = viewModelUC.ViewModel.GetOclVariableValueFromName("vSeekerResult") as IObjectList;
         if (result != null)
         {
            _allLoaded = EcoServiceHelper.GetExtentService(_es).AllLoadedInstances(result.UmlClass.Name);
            _allLoaded.ValueChanged += _allLoaded_ValueChanged;
         }
      }

      /// <summary>
      /// Coalesces bursts of changes. The first change queues one scan and sets the flag, and later
      /// changes are dropped until the scan clears it. For example, five objects created in a row
      /// cause a single scan.
      /// </summary>
      void _allLoaded_ValueChanged(object sender, System.EventArgs e)
      {
         if (!_invalidatedTheSearchForNewObjects)
            new DisplayQueueThis(()=>SearchForNewObjectsAndPossiblyAddThem());
         _invalidatedTheSearchForNewObjects = true;
      }

      /// <summary>
      /// Scans _allLoaded from _lastHandldedAllLoaded up to the count taken at the start. An object
      /// is added to the seeker result only if the state service reports it as new, it is not
      /// deleted, its class conforms to the result's class and the result does not already contain
      /// it.
      /// </summary>
      private void SearchForNewObjectsAndPossiblyAddThem()
      {
         if (_es == null || !_es.Active) return;

         IStateService ss = Eco.Services.EcoServiceHelper.GetStateService(_es);
         if (ss == null || _allLoaded == null) return;
         // The count is read once, so objects that appear during the loop are examined on the next
         // scan.
         int count = _allLoaded.Count;

         if (viewModelUC != null && viewModelUC.ViewModel != null)
         {
            IObjectList result = viewModelUC.ViewModel.GetOclVariableValueFromName("vSeekerResult") as IObjectList;
            if (result != null && result.UmlClass != null)
            {
               for (int i = _lastHandldedAllLoaded; i < count; i++)
               {
                  IObject tda = _allLoaded[i];
                  if (tda != null &&  ss.IsNew(tda) && !tda.Deleted && tda.UmlClass.ConformsTo(result.UmlClass))
                  {
                     if (!result.Contains(tda))
                     {
                        result.Add(tda);
                     }
                  }
               }
            }

         }
         // The next scan starts at the last index already examined. For example, count 10 gives 9,
         // so item 9 is checked again and the Contains test keeps it from being added twice. Count
         // 0 gives 0.
         _lastHandldedAllLoaded = Math.Max(0, count - 1);

         // Clearing the flag re-arms _allLoaded_ValueChanged, so the next change queues a new
         // scan.
         _invalidatedTheSearchForNewObjects = false;
      }


      /// <summary>
      /// After this, _winEnv is null, which makes the header and button updates return early.
      /// _isTornDown also stops the modal OK and Cancel handlers. Menu items are torn down before
      /// the dictionary is cleared, so their WecpofCommands get TearDown calls.
      /// </summary>
      public void TearDown()
      {        
         if (_WECPOFTabBasedScreen != null) _WECPOFTabBasedScreen.CommandBindings.Clear();
         
         if (_allLoaded != null)
         {
            _allLoaded.ValueChanged -= _allLoaded_ValueChanged;
         }
         _winEnv = null;

         _subsForDirty.CancelAllSubscriptions();

         _WECPOFTabBasedScreen = null;
         foreach (ContextMenu cm in _spawnedMenus.Keys)
            TearDownMenu(cm.Items);

         _spawnedMenus.Clear();
    
         _RightCommandPanelCommandsDefs.Clear();                 
         
         _isTornDown = true;
      }

      /// <summary>
      /// Recursively calls TearDown on the WecpofCommand of each menu item and detaches it,
      /// descends into submenus, and then empties the collection. A null collection does nothing.
      /// </summary>
      private void TearDownMenu(ItemCollection cm)
      {
         if (cm == null) return;
         foreach (object o in cm)
         {
            if (o is MenuItem)
            {
               if ((o as MenuItem).Command is WecpofCommand)
               {
                  (((object)(o as MenuItem).Command) as WecpofCommand).TearDown();
                  (o as MenuItem).Command = null;
               }
               if ((o as MenuItem).HasItems)
                  TearDownMenu((o as MenuItem).Items);
            }
         }
         cm.Clear();
      }

      void WECPOFCommonTabBasedScreenLogic_PreViewKeyDownInGrid(object sender, KeyEventArgs e)
      {
         // Return navigates only from a cell that is not being edited, so Return inside an editing
         // cell keeps the DataGrid's own commit behavior. The grid's Tag holds its view model
         // class, and Navigate receives that class's current row. e.Handled mirrors whether
         // Navigate handled the key.
         if (e.Key == Key.Return && sender is DataGrid && !e.Handled && e.OriginalSource is DataGridCell && !(e.OriginalSource as DataGridCell).IsEditing)
         {
            ViewModelClass vc = (sender as DataGrid).Tag as ViewModelClass;
            if (vc != null)
            {
               Boolean bHandled = false;
               viewModelUC.Navigate(viewModelUC.Current(vc), vc, ref bHandled);
               e.Handled = bHandled;
            }
         }
         else if (e.Key == Key.F4 && sender is DataGrid)
         {
            // F4 switches the grid's selection mode between cells and rows, and is not marked as
            // handled.
            ViewModelWPFUserControl.ToggleCellSelectOnGrid(sender as DataGrid);
         }
      }

      /// <summary>
      /// On a seeker screen, Return or F3 starts a search. If there is a seeker action column, its
      /// button is focused and then clicked, as a real mouse click would do, so that action runs.
      /// Otherwise ExecuteSearch runs directly. On non-seeker screens these keys pass through
      /// untouched.
      /// </summary>
      void viewModelUC_KeyDown(object sender, KeyEventArgs e)
      {
         if (!e.Handled&&(e.Key==Key.Return||e.Key==Key.F3))
         {
            if (IsSeeker && viewModelUC.ViewModel != null)
            {
               ViewModelColumn vc = viewModelUC.ViewModel.GetFirstSeekerAction();
               if (vc != null)
               {
                  
                  (vc.SpawnedArtifacts["control"] as Button).Focus();
                  (vc.SpawnedArtifacts["control"] as Button).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
               }
               else
                  ExecuteSearch();

               e.Handled = true;
            }
         }
         if (!e.Handled&&e.Key ==Key.Escape)
         {
         }         
      }

      private void ViewModel_OnVariableChanged(object sender, VariableChangedEventArgs e)
      {
         // Uses the deferred, coalesced update path, so many variable changes in a row cost one
         // refresh.
         UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot(false);
      }

      /// <summary>
      /// In WPF, DataGrid.Items is an ItemCollection that raises CollectionChanged. The
      /// grid-to-collection map exists because the handler only receives the collection as sender.
      /// </summary>
      private void HookItemsSourceChanges(DataGrid dataGrid)
      {
         object ic=dataGrid.Items;
         if (ic is System.Collections.Specialized.INotifyCollectionChanged)
         {
            _allGridsCatchNewObjects.Add(dataGrid, ic as System.Collections.Specialized.INotifyCollectionChanged);
            (ic as System.Collections.Specialized.INotifyCollectionChanged).CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(WECPOFCommonTabBasedScreenLogic_CollectionChanged);
         }            

      }

      /// <summary>
      /// Finds the grid by comparing collection references. Only the first added item is used: it
      /// becomes the selected item in full-row mode, and it is always scrolled into view. Remove,
      /// reset and move actions are ignored.
      /// </summary>
      void WECPOFCommonTabBasedScreenLogic_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
      {
         if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
         {
            DataGrid dataGrid=null;

            foreach (var kv in _allGridsCatchNewObjects)
            {
               if (kv.Value == sender as System.Collections.Specialized.INotifyCollectionChanged)
               {
                  dataGrid = kv.Key;
                  break;
               }
            }
            if (dataGrid != null)
            {
               if (dataGrid.SelectionUnit == DataGridSelectionUnit.FullRow)
                  dataGrid.SelectedItem = e.NewItems[0];
               dataGrid.ScrollIntoView(e.NewItems[0]);
            }
         }
      }

      private void _WECPOFTabBasedScreen_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
      }

      /// <summary>
      /// A selection change updates the focus guess only when the control has focus itself or, for
      /// a DataGrid, when keyboard focus is inside it (for example on a cell). Selections changed
      /// by code therefore do not redirect the side buttons.
      /// </summary>
      void WECPOFTabBasedScreen_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         if (sender is Control && CompabilityExtensions.IsFocused(sender as Control))
            _bestguessfocusedcontrol = sender as Control;
         else
            if (sender is DataGrid && (sender as DataGrid).IsKeyboardFocusWithin)
               _bestguessfocusedcontrol = sender as Control;
      }

      /// <summary>
      /// Any control that gets focus becomes the focus guess. The header refresh runs only when the
      /// first tracked control is a DataGrid.
      /// </summary>
      void c_GotFocus(object sender, RoutedEventArgs e)
      {
         Control oldcontrol = _bestguessfocusedcontrol;

         if (sender is Control)
         {
            _bestguessfocusedcontrol = sender as Control;
            if (_bestguessfocusedcontrol is DataGrid && oldcontrol == null)
            {
               _WECPOFTabBasedScreen.UpdateHeaderText(false);
            }
         }

      }

      /// <summary>
      /// Subscriptions here last one cycle. Cancelling them right away means no further
      /// notifications arrive until the queued callback re-subscribes to this screen's context
      /// dirty list and to the EcoSpace dirty list. The null checks cover a TearDown that happens
      /// between queuing and running. The header update is requested both now and in the callback,
      /// and the pending flags merge the two requests.
      /// </summary>
      void _subsForDirty_Receive(object sender, System.EventArgs e)
      {
         _subsForDirty.CancelAllSubscriptions();
         new DisplayQueueThis(()=>
         {                        
            UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot(false);
            if (_WECPOFTabBasedScreen != null && _subsForDirty != null)
            {
               IObjectList ol = EcoServiceHelper.GetDirtyListForContextService(_WECPOFTabBasedScreen.GetEcoSpace()).GetContextDirtyList(_WECPOFTabBasedScreen.Identity);
               if (ol != null)
                  ol.SubscribeToValue(_subsForDirty.AsISubscriber);
               EcoServiceHelper.GetDirtyListService(_WECPOFTabBasedScreen.GetEcoSpace()).Subscribe(_subsForDirty.AsISubscriber);
            }
         });
         UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot(false);
      }


      /// <summary>
      /// Posts at most one update at a time. Both flags are set before BeginInvoke.
      /// _UpdateHeaderAlreadyPending is cleared once the async body passes its basic checks, and
      /// _pendingAyncsButtonsUpdate only after the body returns. force skips only the first test,
      /// so a posted but unfinished update still blocks new posts. For example, three calls in one
      /// burst result in one BeginInvoke.
      /// </summary>
      public void UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot(bool force)
      {
         {
            if (_UpdateHeaderAlreadyPending&&!force) return;
            if (_pendingAyncsButtonsUpdate) return;
            if (_winEnv==null) return;

            _UpdateHeaderAlreadyPending = true;
            _pendingAyncsButtonsUpdate = true;

            // ContextIdle is below input, binding, loaded and render priorities, so the refresh
            // runs after that queued WPF work.
            viewModelUC.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                       UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot_Async();
                       _pendingAyncsButtonsUpdate = false;
                    }), DispatcherPriority.ContextIdle);
         }
      }

      /// <summary>
      /// _searchbatch and _oldseekvalues are passed by ref to SearchLogic.ExecuteSearch, so their
      /// state carries from one search to the next. _searchbatch also selects the seeker class used
      /// for column highlighting.
      /// </summary>
      int _searchbatch;
      List<Object> _oldseekvalues;

      /// <summary>
      /// Maps each hooked context menu to the view model class whose commands it shows. It is used
      /// to rebuild menus when they open, to find the focused control's class for side buttons, and
      /// to tear menus down.
      /// </summary>
      Dictionary<ContextMenu, ViewModelClass> _spawnedMenus = new Dictionary<ContextMenu, ViewModelClass>();

      /// <summary>
      /// Abstract actions behind the buttons currently in the side command panel. The list is
      /// cleared whenever that panel is rebuilt.
      /// </summary>
      List<AbstractActionRuntime> _RightCommandPanelCommandsDefs = new List<AbstractActionRuntime>();

      /// <summary>
      /// Stores the root object to watch. Every async header pass checks it and closes this tab
      /// once it is deleted. Passing null stops the watch.
      /// </summary>
      internal void SuperwiseForDeleteAndCloseWindowIfDelete(IEcoObject viewmodelroot)
      {
         _rootobjectToSuperwise = null;
         if (viewmodelroot!=null)
            _rootobjectToSuperwise = viewmodelroot.AsIObject();
      }

      /// <summary>
      /// The re-entry guard makes a nested call during a run return at once. finally resets the
      /// guard even after an early return or an exception. The run stops quietly when the EcoSpace
      /// is missing or inactive, after TearDown, or when the view model is freed or no longer
      /// active.
      /// </summary>
      private void UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot_Async()
      {if (_reEntryGuard) return;
         try
         {
            _reEntryGuard = true;
            if (viewModelUC.EcoSpace == null) return;
            if (!viewModelUC.EcoSpace.Active) return;
            if (_winEnv == null) return;

            Trace.WriteLine("UpdateHeaderAndLeftSide");

            // From here on, UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot may queue another
            // run, unless a posted run is still unfinished.
            _UpdateHeaderAlreadyPending = false;
            string name = viewModelUC.ViewModelName;
            if (viewModelUC.ViewModel == null) return;

            if (viewModelUC.ViewModel.IsCleanedForFree) return;
            if (!viewModelUC.ViewModel.IsStillActive()) return;

            // The Presentation tag, when present and non-empty, replaces the view model name. The
            // root's text is appended after " : " only when its default string representation
            // differs from the underlying object's ToString(). A deleted root adds " DELETED". For
            // example, "Order" and "1234" give "Order : 1234".
            ITaggedValue thistv = viewModelUC.ViewModel.TaggedValues.GetItemByTag(EcoTaggedValues.Presentation.Tag);
            if (thistv != null && !string.IsNullOrEmpty(thistv.Value)) name = thistv.Value;
            if (viewModelUC.RootObject != null &&
               viewModelUC.RootObject.AsIObject().AsObject != null &&
                viewModelUC.RootObject.AsIObject().DefaultStringRepresentation != viewModelUC.RootObject.AsIObject().AsObject.ToString())
            {
               string s = viewModelUC.RootObject.AsIObject().DefaultStringRepresentation;
               name += " : " + s;
               if (viewModelUC.RootObject.AsIObject().Deleted) name += " DELETED";
            }

            (_winEnv as WECPOFTabBased).WECPOFTabViewStackLogic.ScreenRequestHeaderUpdate(_WECPOFTabBasedScreen, name);

            UpdateSideButtons(_bestguessfocusedcontrol);          

            // Makes WPF re-query CanExecute for all commands, so the enabled state of the newly
            // built buttons is refreshed.
            CommandManager.InvalidateRequerySuggested();
            
            _WECPOFTabBasedScreen.KeyboardFocusFirstTime();

            // IsNull screens out typed null references. The watched root is cleared after the
            // close, so the tab is closed only once.
            if (_rootobjectToSuperwise != null && _winEnv != null)
            {
               if (!_rootobjectToSuperwise.IsNull())
               {
                  if (_rootobjectToSuperwise.Deleted)
                  {
                     (_winEnv as WECPOFTabBased).WECPOFTabViewStackLogic.Close(_WECPOFTabBasedScreen, false);
                     _rootobjectToSuperwise = null;
                  }
               }
            }
         }
         finally
         {
            _reEntryGuard = false;
         }
      }

      

      /// <summary>
      /// Rebuilds the menu on each opening, so its items target the current objects. Marking the
      /// event as handled when the menu ends up empty stops WPF from opening an empty menu.
      /// </summary>
      void c_ContextMenuOpening(object sender, ContextMenuEventArgs e)
      {
         ContextMenu cm = (sender as Control).ContextMenu;
         ViewModelClass vc = _spawnedMenus[cm];
         ReCreateContextMenu(cm, vc);
         if (cm.Items.Count == 0)
         {
            e.Handled = true;

         }
      }

      /// <summary>
      /// Tears down the old commands, fills the menu for vc and its target object, then appends the
      /// commands of each always-show class other than vc. hadOne is true when such another class
      /// exists, and only then do the sections get captions from their Eco.Presentation tags. For
      /// example, vc A with always-show [A] gives no captions and no extra section, while [A, B]
      /// captions both sections.
      /// </summary>
      void ReCreateContextMenu(ContextMenu cm, ViewModelClass vc)
      {
         TearDownMenu(cm.Items);
         IEcoObject o = _winEnv.MenuHandling.GetTargetObjectForAction(vc);

         Boolean hadOne = false;
         foreach (ViewModelClass vmc in _viewModelClassesThatAlwaysShouldShowCommands)
            if (vmc != vc) hadOne = true;
         string presentation = "";
         if (hadOne)
            presentation = vc.TaggedValues.ValueForTag("Eco.Presentation", "");

         _winEnv.MenuHandling.ContextMenuPopulateBasedOnViewModelClass(vc, _WECPOFTabBasedScreen, cm, o, presentation);
         foreach (ViewModelClass svmc in _viewModelClassesThatAlwaysShouldShowCommands)
         {
            if (svmc != vc)
            {
               IEcoObject so = _winEnv.MenuHandling.GetTargetObjectForAction(svmc);
               if (hadOne)
                  presentation = svmc.TaggedValues.ValueForTag("Eco.Presentation", "");
               _winEnv.MenuHandling.ContextMenuPopulateBasedOnViewModelClass(svmc, _WECPOFTabBasedScreen, cm, so, presentation);
            }
         }
      }

      /// <summary>
      /// The side panels belong to the environment and are shared by all screens. If there is no
      /// current window, everything is cleared. Only the current non-popup window may fill the
      /// panels, and any other screen returns without touching them. The screen's own cached
      /// constraints panel is put back into the shared constraints container on each refresh.
      /// </summary>
      void UpdateSideButtons(Control control)
      {
         (_winEnv as WECPOFTabBased).UpdateSidebarAndMenubarVisibility(_WECPOFTabBasedScreen);
         StackPanel rightCommandPanelTop = (_winEnv as WECPOFTabBased).GetStackPanelForTopButtons();
         StackPanel rightCommandPanelBackButtonTop = (_winEnv as WECPOFTabBased).GetStackPanelForTopBackButton();
         StackPanel rightCommandPanel = (_winEnv as WECPOFTabBased).GetStackPanelForCommandButtons();

         IWECPOFWin win = (_winEnv as WECPOFTabBased).CurrentWindowAvoidPopup();
         if (win == null)
         {
            ClearCommandButtons(rightCommandPanelTop.Children);
            ClearCommandButtons(rightCommandPanel.Children);
            ClearCommandButtons(rightCommandPanelBackButtonTop.Children);
            _RightCommandPanelCommandsDefs.Clear();
         }

         if (win != _WECPOFTabBasedScreen) return;
         ClearCommandButtons(rightCommandPanel.Children);
         _RightCommandPanelCommandsDefs.Clear();
         rightCommandPanel.CommandBindings.Clear();

         DoSaveAndBackButtons(rightCommandPanelTop, rightCommandPanelBackButtonTop);
         DoContextButtons(control, rightCommandPanel);
        
         (_winEnv as WECPOFTabBased).StackPanelForConstraints.Children.Clear();
         (_winEnv as WECPOFTabBased).StackPanelForConstraints.Children.Add(GetStackPanelWithRenderedConstraintsForWindow());
         
      }

      /// <summary>
      /// For every Button, calls TearDown on its WecpofCommand and detaches the command. The method
      /// recurses into Grid and StackPanel children, since CreateButtonsFromMenu wraps each button
      /// in a Grid. At the end it removes all elements.
      /// </summary>
      public static void ClearCommandButtons(UIElementCollection uIElementCollection)
      {
         foreach (UIElement ui in uIElementCollection)
            if (ui is Button)
            {
               if ((ui as Button).Command is WecpofCommand)
                  (((ui as Button).Command as WecpofCommand)).TearDown();
               (ui as Button).Command = null;
            }
            else
               if (ui is Grid) ClearCommandButtons((ui as Grid).Children);
               else
                  if (ui is StackPanel) ClearCommandButtons((ui as StackPanel).Children);
         uIElementCollection.Clear();
      }



      /// <summary>
      /// Skips screens that are closing, scheduled for teardown or seekers. Returning early for a
      /// closing or torn-down screen also skips setting _subsForConstraintsUpdated, so no further
      /// checks are scheduled for it. Otherwise the three lists are refilled from the view model's
      /// constraints, the subscriber is re-subscribed to the constraints and to the root handle,
      /// the result is rendered, and the receive latch is re-armed.
      /// </summary>
      private void CheckConstraints()
      {
   
         IWECPOFWin win = _WECPOFTabBasedScreen;
         if (win == null) return;
         if (_WECPOFTabBasedScreen.IsClosing()) return;
         

         Eco.Services.EcoServiceHelper.GetEcoService<Eco.Services.IAsyncSupportService>(win.GetEcoSpace()).PerformTaskNowIfInAsyncThread(() =>
         {
            try
            {
               // While this flag is set, notifications caused by the re-subscription below are
               // ignored by _subsForConstraints_Receive.
               _currentlyUpdatingConstraints = true;
               if (win is WECPOFTabBasedScreen && win.GetEcoSpace() != null)
               {
                  if (((WECPOFTabBasedScreen)win).IsClosing()) return;
                  if (((WECPOFTabBasedScreen)win).IsScheduledForTearDown) return;

                  if (!((WECPOFTabBasedScreen)win).IsSeeker())
                     if (((WECPOFTabBasedScreen)win).ViewModelUC.ViewModel != null)
                     {
                        // The lock on the subscriber is the same one RenderConstraintsForWindow
                        // takes through TryRetryLock, so the lists are not read while they are
                        // being cleared and refilled.
                        lock (_subsForConstraints)
                        {                           
                           _errors.Clear();
                           _warnings.Clear();
                           _info.Clear();

                           ((WECPOFTabBasedScreen)win).ViewModelUC.ViewModel.UpdateErrorsFromConstraints(_errors, _warnings, _info, _subsForConstraints.AsISubscriber);
                           ((WECPOFTabBasedScreen)win).ViewModelUC.ViewModel.RootHandle.SubscribeToElement(_subsForConstraints.AsISubscriber);
                        }
                     }
               }

               RenderConstraintsForWindow();

               _subsForConstraintsUpdated = true;
            }
            finally
            {
               _currentlyUpdatingConstraints = false;
            }         
         });
      }

      /// <summary>
      /// The panel is created lazily and reused. UpdateSideButtons places it in the shared
      /// container, and RenderConstraintsForWindow refills its children.
      /// </summary>
      public StackPanel GetStackPanelWithRenderedConstraintsForWindow()
      {

         if (_stackPanelForConstraints == null)
            _stackPanelForConstraints = new StackPanel();
         return _stackPanelForConstraints;
      }

      /// <summary>
      /// Runs on the main thread because it changes WPF elements. It adds one bordered block per
      /// non-empty level, in the order errors, warnings, information.
      /// </summary>
      private void RenderConstraintsForWindow()
      {
         EcoServiceHelper.GetEcoService<Eco.Services.IAsyncSupportService>(_es).DispatchTaskToMainThread(() =>
            {
               StackPanel rightCommandPanel = GetStackPanelWithRenderedConstraintsForWindow();
               rightCommandPanel.Children.Clear();
               EcoSupport.TryRetryLock(_subsForConstraints, () =>
               {
                  DoOneErrorFeedBackList(ErrorLevel.Error, _errors, rightCommandPanel);
                  DoOneErrorFeedBackList(ErrorLevel.Warning, _warnings, rightCommandPanel);
                  DoOneErrorFeedBackList(ErrorLevel.Information, _info, rightCommandPanel);
               });
            });
      }

      /// <summary>
      /// An empty list adds nothing. TextBlock.BackgroundProperty is the same dependency property
      /// as Panel.BackgroundProperty, so the resource sets the StackPanel's background. The border
      /// brush is bound to that background, so the border takes the level's color. MaxHeight 150
      /// caps each block.
      /// </summary>
      private void DoOneErrorFeedBackList(ErrorLevel errorLevel, List<string> errors, StackPanel rightCommandPanel)
      {
         if (errors.Count > 0)
         {
            Border b = new Border()
            {
               Margin = new Thickness(2, 10, 2, 0),
               BorderThickness = new Thickness(2)
            };

            StackPanel sp = new StackPanel()
            {
               MaxHeight = 150
            };
            b.Child = sp;
            switch (errorLevel)
            {
               case ErrorLevel.Error:
                  sp.SetResourceReference(TextBlock.BackgroundProperty, "WECPOFConstraintError");
                  break;
               case ErrorLevel.Warning:
                  sp.SetResourceReference(TextBlock.BackgroundProperty, "WECPOFConstraintWarning");
                  break;
               case ErrorLevel.Information:
                  sp.SetResourceReference(TextBlock.BackgroundProperty, "WECPOFConstraintInformation");
                  break;
            }

            b.SetBinding(Border.BorderBrushProperty, new System.Windows.Data.Binding()
            {
               Source = sp,
               Path = new PropertyPath("Background")
            });

            rightCommandPanel.Children.Add(b);
            foreach (string s in errors)
            {

               sp.Children.Add(new TextBlock()
               {
                  Text = s,
                  TextWrapping = TextWrapping.Wrap
               });
            }
         }
      }
      /// <summary>
      /// Builds the button list in this order: root class first, then the always-show classes, then
      /// the focused control's class, found through its context menu in _spawnedMenus. IndexOf
      /// skips duplicates. For example, root R, always-show [R, A] and focused grid of A give R, A.
      /// </summary>
      private void DoContextButtons(Control control, StackPanel rightCommandPanel)
      {
         ContextMenu cm = null;
         ViewModelClass vc = null;
         List<ViewModelClass> toshow = new List<ViewModelClass>();

         if (viewModelUC.ViewModel==null) return;
         toshow.Add(viewModelUC.ViewModel.RootViewModelClass);

         if (control != null)
         {
            cm = control.ContextMenu;

            if (cm != null)
               vc = _spawnedMenus[cm];
         }

         foreach (ViewModelClass vmc in _viewModelClassesThatAlwaysShouldShowCommands)
            if (toshow.IndexOf(vmc) == -1) toshow.Add(vmc);

         if (vc != null && toshow.IndexOf(vc) == -1) toshow.Add(vc);
         
         foreach (ViewModelClass vmc in toshow)
            DoButtonsForOneViewModelClass(vmc, rightCommandPanel);

      }

      /// <summary>
      /// Fills a throwaway ContextMenu through the same populate path as real menus and converts
      /// its items to buttons. The spacer and header are added only when items exist. The class's
      /// menu buttons are then shown only if at least one action turned out visible.
      /// </summary>
      private void DoButtonsForOneViewModelClass(ViewModelClass vc, StackPanel rightCommandPanel)
      {
         IEcoObject o = _winEnv.MenuHandling.GetTargetObjectForAction(vc);

         ContextMenu cm = new ContextMenu();
         _winEnv.MenuHandling.ContextMenuPopulateBasedOnViewModelClass(vc, rightCommandPanel, cm, o, "");

         bool atLeastOneVisibleAction=false;
         if (cm.Items.Count > 0)
         {
            rightCommandPanel.Children.Add(new StackPanel() { Height = kButtonSectionMargin });
            ConsiderHeaderForButtonSection(rightCommandPanel, vc);
            CreateButtonsFromMenu(rightCommandPanel, cm.Items, 0, ref atLeastOneVisibleAction, vc.ViewModel);
         }

         if (viewModelUC.MenuButtonDictionary.ContainsKey(vc))
         {
            List<Button> l = viewModelUC.MenuButtonDictionary[vc];
            foreach (Button b in l)
            {
               if (atLeastOneVisibleAction) 
                  b.Visibility = Visibility.Visible; else 
                     b.Visibility = System.Windows.Visibility.Hidden; ;
            }
         }
      }

      /// <summary>
      /// Adds a styled caption when the class has a non-empty Eco.Presentation tag. Otherwise
      /// nothing is added.
      /// </summary>
      private void ConsiderHeaderForButtonSection(StackPanel rightCommandPanel, ViewModelClass vc)
      {
         if (vc.TaggedValues == null) return;
         ITaggedValue iTaggedValue = vc.TaggedValues.GetItemByTag("Eco.Presentation");
         if (iTaggedValue != null && !string.IsNullOrEmpty(iTaggedValue.Value))
         {
            TextBlock tb = new TextBlock() { Text = iTaggedValue.Value };
            tb.SetResourceReference(TextBlock.StyleProperty, "WECPOFSideButtonHeader");
            rightCommandPanel.Children.Add(tb);
         }
      }


      /// <summary>
      /// True when no modal OK button exists. Otherwise it reads row 0 of the root handle in the
      /// modal OK-enable column, and a null value counts as false.
      /// </summary>
      public Boolean IsOkEnabled
      {
         get
         {
            if (_theOkButton != null)
            {
               ViewModel vm = _WECPOFTabBasedScreen.ViewModelUC.ViewModel;
               Boolean b = (Boolean)vm.RootHandle.GetRenderedValueDefaultOnNull(0, vm.NameOfModalOkEnableColumn, false);
               return b;
            }
            else return true;
         }
      }

      private void CheckAndDoModalityButtons(StackPanel rightCommandPanel)
      {
      }

      /// <summary>
      /// The tooltip text depends on IsEnabled, so it is rebuilt each time the enabled state flips.
      /// </summary>
      void b_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
      {
         UpdateHintText(sender);
      }

      /// <summary>
      /// Clicks after TearDown, or outside modal state, do nothing.
      /// </summary>
      void b_ModalCancelClick(object sender, RoutedEventArgs e)
      {
         if (_isTornDown) return;
         if (_WECPOFTabBasedScreen.IsModalState)
         {
            _WECPOFTabBasedScreen.DoModalCancel();
         }
      }

      void b_ModalOkClick(object sender, RoutedEventArgs e)
      {
         if (_isTornDown) return;
         if (_WECPOFTabBasedScreen.IsModalState)
         {
            _WECPOFTabBasedScreen.DoModalOk();
         }
      }

      /// <summary>
      /// Rebuilds both top panels on each refresh. Save and Cancel are shown and enabled only when
      /// this context's dirty list is non-empty, and a null list counts as having changes. The
      /// read-only toggle exists only when the view model supports read-only mode, and it is hidden
      /// while that mode is off. In modal state Save, Back and Cancel are hidden, and OK plus a
      /// modal Cancel are added instead.
      /// </summary>
      private void DoSaveAndBackButtons(StackPanel rightCommandPanelTop, StackPanel rightCommandPanelBackButtonTop)
      {
         ClearCommandButtons(rightCommandPanelTop.Children);
         ClearCommandButtons(rightCommandPanelBackButtonTop.Children);

         Button bSave = new Button();
         if (!WECPOFWindowEnvironment.ButtonContentAssignedByStyle) bSave.Content = WECPOFWindowEnvironment.Content_Save_Button;
         bSave.SetResourceReference(Button.StyleProperty, "SaveButton");
         rightCommandPanelTop.Children.Add(bSave);
         bSave.Click += new RoutedEventHandler(b_Save_Click);
         AutomationProperties.SetAutomationId(bSave, "Save");
         AutomationProperties.SetName(bSave, "Save");

         Button bBack = new Button();
         if (!WECPOFWindowEnvironment.ButtonContentAssignedByStyle) bBack.Content = WECPOFWindowEnvironment.Content_Back_Button;
         bBack.SetResourceReference(Button.StyleProperty, "BackButton");
         rightCommandPanelBackButtonTop.Children.Add(bBack);
         bBack.Click += new RoutedEventHandler(b_Back_Click);
         AutomationProperties.SetAutomationId(bBack, "Back");
         AutomationProperties.SetName(bBack, "Back");

         Button bCancel = new Button();
         if (!WECPOFWindowEnvironment.ButtonContentAssignedByStyle) bCancel.Content = WECPOFWindowEnvironment.Content_Cancel_Button;
         bCancel.SetResourceReference(Button.StyleProperty, "CancelButton");
         rightCommandPanelTop.Children.Add(bCancel);
         bCancel.Click += new RoutedEventHandler(bcancel_Click);
         AutomationProperties.SetAutomationId(bCancel, "Cancel");
         AutomationProperties.SetName(bCancel, "Cancel");

         Button b_readmode = null;

         ViewModel vmodel = _WECPOFTabBasedScreen?.ViewModelUC?.ViewModel;
         if (vmodel != null)
         {
            if (vmodel.ReadOnlyModeExists)
            {
               b_readmode = new Button();
               if (!WECPOFWindowEnvironment.ButtonContentAssignedByStyle) b_readmode.Content = WECPOFWindowEnvironment.Content_ReadOnlyModeToggle_Button;
               b_readmode.SetResourceReference(Button.StyleProperty, "ReadOnlyModeToggleButton");
               rightCommandPanelTop.Children.Add(b_readmode);
               b_readmode.Click += (s, e) =>
               {
                  vmodel.SetReadOnlyModeIfExists(!vmodel.GetReadOnlyModeIfExists());
                  UpdateHeaderTextAndButtonsAndCheckDeletetionOfRoot(false);
               };
               AutomationProperties.SetAutomationId(b_readmode, "Write");
               AutomationProperties.SetName(b_readmode, "Write");
            }
         }

         // The dirty list is taken from the environment's current window, not from this screen's
         // field.
         WECPOFTabBasedScreen c = (_winEnv as WECPOFTabBased).CurrentWindow() as WECPOFTabBasedScreen;
         IObjectList ss = EcoServiceHelper.GetDirtyListForContextService(c.GetEcoSpace()).GetContextDirtyList(c.Identity);

         bool hasChanges;
         // For example, a list with 0 items hides Save and Cancel, while a null list or 3 items
         // keeps them shown and enabled.
         if (ss != null && ss.Count == 0)
         {
            hasChanges = false;
            bSave.Visibility = Visibility.Hidden;
            bCancel.Visibility = Visibility.Hidden;
            if (b_readmode != null)
            {
               b_readmode.IsEnabled = true;
               if (vmodel?.GetReadOnlyModeIfExists() == false) b_readmode.Visibility = System.Windows.Visibility.Hidden;
            }
         }
         else
         { 
            hasChanges = true;
            bool hideread = b_readmode != null && vmodel?.GetReadOnlyModeIfExists() == false;
            if (hideread) b_readmode.Visibility = System.Windows.Visibility.Hidden;
         }

         bSave.IsEnabled = hasChanges;
         bCancel.IsEnabled = hasChanges;
         bBack.IsEnabled = true;

         if (_WECPOFTabBasedScreen.IsModalState)
         {
            bSave.Visibility = Visibility.Hidden;
            bBack.Visibility = Visibility.Hidden;
            bCancel.Visibility = Visibility.Hidden;
            bBack.IsEnabled = false;
            bCancel.IsEnabled = false;
         }

         if (_WECPOFTabBasedScreen.IsModalState)
         {            
            _theOkButton = new Button();
            if (!WECPOFWindowEnvironment.ButtonContentAssignedByStyle) _theOkButton.Content = WECPOFWindowEnvironment.Content_Ok_Button;
            _theOkButton.HorizontalContentAlignment = HorizontalAlignment.Left;
            rightCommandPanelTop.Children.Add(_theOkButton);
            _theOkButton.Click += new RoutedEventHandler(b_ModalOkClick);

            AutomationProperties.SetAutomationId(_theOkButton, "Ok");
            AutomationProperties.SetName(_theOkButton, "Ok");

            _theOkButton.SetResourceReference(Button.StyleProperty, "OkButton");

            // With an OK-enable expression, the view model gets the expression and the OK button's
            // IsEnabled follows the column named NameOfModalOkEnableColumn one-way. Without an
            // expression, the OK button stays enabled.
            if (!string.IsNullOrEmpty(_WECPOFTabBasedScreen.ExpressionForModelOkEnable))
            {
               ViewModel vm = _WECPOFTabBasedScreen.ViewModelUC.ViewModel;

               vm.ViewModelModalOkEnableExpression = _WECPOFTabBasedScreen.ExpressionForModelOkEnable;
                  
               _theOkButton.SetBinding(Button.IsEnabledProperty, new System.Windows.Data.Binding(vm.NameOfModalOkEnableColumn)
               {
                  Source = new EcoObjectDataProvider(vm.RootHandle),
                  Mode = System.Windows.Data.BindingMode.OneWay
               });
            }

            Button b = new Button();
            if (!WECPOFWindowEnvironment.ButtonContentAssignedByStyle) b.Content = WECPOFWindowEnvironment.Content_Cancel_Button;
            b.HorizontalContentAlignment = HorizontalAlignment.Left;            
            rightCommandPanelTop.Children.Add(b);
            b.SetResourceReference(Button.StyleProperty, "CancelButton");

            AutomationProperties.SetAutomationId(b, "ModalCancel");
            AutomationProperties.SetName(b, "ModalCancel");

            b.Click += new RoutedEventHandler(b_ModalCancelClick);
         }
      }

      /// <summary>
      /// After the check-then-cancel step, focus moves to the screen's first focusable element.
      /// </summary>
      void bcancel_Click(object sender, RoutedEventArgs e)
      {
         bool Cancelled;
         CommonStuff.CheckThenCancel(_winEnv, _WECPOFTabBasedScreen, out Cancelled);

         if (_WECPOFTabBasedScreen != null) _WECPOFTabBasedScreen.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
      }

      private void StyleCommandButton(Button b)
      {
         b.SetResourceReference(Button.StyleProperty, "WECPOFCommandButton");
      }

      /// <summary>
      /// Back closes this tab through the tab stack logic, and does nothing once _winEnv has been
      /// cleared.
      /// </summary>
      void b_Back_Click(object sender, RoutedEventArgs e)
      {
         if ((_winEnv != null) && ((_winEnv as WECPOFTabBased).WECPOFTabViewStackLogic != null)) (_winEnv as WECPOFTabBased).WECPOFTabViewStackLogic.Close(_WECPOFTabBasedScreen, false);
      }

      void b_Save_Click(object sender, RoutedEventArgs e)
      {
         if (_WECPOFTabBasedScreen != null) _WECPOFTabBasedScreen.SaveContext(); 
      }

      /// <summary>
      /// Walks the menu recursively. Separators become spacers. Items with children become header
      /// elements indented 10 units per level, followed by their children. Leaves backed by a
      /// WecpofCommand become buttons, and other leaves are skipped, as is any submenu whose header
      /// is not a FrameworkElement. atLeastOneVisibleAction turns true at the first command that is
      /// suggested visible and passes the access-group check.
      /// </summary>
      private void CreateButtonsFromMenu(StackPanel panel, ItemCollection ic, int indentation, ref bool atLeastOneVisibleAction, ViewModel vm)
      {
         foreach (object o in ic)
         {
            if (o is Separator)
            {
               panel.Children.Add(new StackPanel()
               {
                  Height = kButtonSectionMargin
               });
            }
            else
               if (o is MenuItem)
            {
               MenuItem mi = o as MenuItem;
               if (mi.Items.Count > 0)
               {
                  if (mi.Header is FrameworkElement)
                  { 
                     FrameworkElement fh = mi.Header as FrameworkElement;
                     // A WPF element can have only one logical parent. Replacing the menu item's
                     // header with a string detaches the header element so it can join the panel.
                     // The null assignment below does the same for leaf headers.
                     mi.Header = "Stolen by header, disconnect from old parent";
                     fh.Margin = new Thickness(indentation * 10, 0, 0, 0);
                     fh.SetResourceReference(Button.StyleProperty, "WECPOFCommandButtonHeader");

                     if (fh is TextBlock)
                     {
                        (fh as TextBlock).TextTrimming = TextTrimming.CharacterEllipsis;
                     }

                     panel.Children.Add(fh);
                     CreateButtonsFromMenu(panel, mi.Items, indentation + 1, ref atLeastOneVisibleAction, vm);
                  }
               }
               else
               {
                  Object header = mi.Header;

                  mi.Header = null;

                  if (mi.Command is WecpofCommand)
                  {
                     _RightCommandPanelCommandsDefs.Add((mi.Command as WecpofCommand).AbstractAction);

                     if (header is TextBlock)
                     {
                        (header as TextBlock).TextTrimming = TextTrimming.CharacterEllipsis;
                     }
                     // The button shares the menu item's WecpofCommand object, so
                     // ClearCommandButtons later tears it down along with the button.
                     Button b = new Button()
                     {
                        Content = header,
                        Command = mi.Command
                     };

                     // The wrapper Grid carries the indentation margin. ClearCommandButtons
                     // recurses into it when clearing.
                     Grid innerContainerGridForMarginandMaybemore = new Grid();
                     innerContainerGridForMarginandMaybemore.Margin = new Thickness(indentation * 10, 0, 0, 0);
                     innerContainerGridForMarginandMaybemore.Children.Add(b);

                     UpdateHintText(b);
                     b.IsEnabledChanged += b_IsEnabledChanged;

                     (mi.Command as WecpofCommand).OnSuggestedVisibleChanged -= WECPOFCommonTabBasedScreenLogic_OnSuggestedVisibleChanged;
                     (mi.Command as WecpofCommand).OnSuggestedVisibleChanged += WECPOFCommonTabBasedScreenLogic_OnSuggestedVisibleChanged;
                     (mi.Command as WecpofCommand).BagageForVisible = b;
                     // Removing the handler before adding it keeps a command that returns across
                     // rebuilds from being subscribed twice. BagageForVisible ties the command to
                     // its newest button. Passing true reuses the remembered visibility for the
                     // first display.
                     UpdateButtonVisibleBasedOnAbstractAction(mi.Command as WecpofCommand, b, true);

                     StyleCommandButton(b);

                     AbstractActionRuntime aa = (mi.Command as WecpofCommand).AbstractAction;

                     AutomationProperties.SetAutomationId(b, aa.Id);

                     AutomationProperties.SetName(b, aa.RuntimeName);

                     panel.Children.Add(innerContainerGridForMarginandMaybemore);
                     if (!atLeastOneVisibleAction)
                        if ((mi.Command as WecpofCommand).SuggestedVisible)
                        {
                           if (aa.VisibleDueToAccessGroups(_es))
                              atLeastOneVisibleAction = true;
                        }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Deferred through DisplayQueueThis. It acts only when the command's baggage is a Button,
      /// and passes false so the current SuggestedVisible wins over the remembered value.
      /// </summary>
      void WECPOFCommonTabBasedScreenLogic_OnSuggestedVisibleChanged(object sender, System.EventArgs e)
      {
         new DisplayQueueThis(()=>
         {
            if ((sender as WecpofCommand).BagageForVisible is Button)
            {
               UpdateButtonVisibleBasedOnAbstractAction(sender as WecpofCommand, (sender as WecpofCommand).BagageForVisible as Button,false);
            }
         });
      }

      /// <summary>
      /// During a rebuild the remembered state for the action replaces the current suggestion, so a
      /// recreated button looks as it did before instead of flashing. The shown state is then
      /// stored. Hidden, not Collapsed, keeps the button's layout space.
      /// </summary>
      private void UpdateButtonVisibleBasedOnAbstractAction(WecpofCommand command, Button b, bool checkForOldValue)
      {
         if (command.AbstractAction != null)
         {
            Boolean val = command.SuggestedVisible;
            if (checkForOldValue && _visibleStateMemoryToAvoidBlink.ContainsKey(command.AbstractAction))
               val = _visibleStateMemoryToAvoidBlink[command.AbstractAction];

            if (val) b.Visibility = System.Windows.Visibility.Visible; else b.Visibility = System.Windows.Visibility.Hidden;
            
            if (_visibleStateMemoryToAvoidBlink.ContainsKey(command.AbstractAction))
               _visibleStateMemoryToAvoidBlink[command.AbstractAction] = val;
            else
               _visibleStateMemoryToAvoidBlink.Add(command.AbstractAction, val);
         }
      }

      /// <summary>
      /// Keyed by abstract action, so the memory survives panel rebuilds for as long as this
      /// instance lives.
      /// </summary>
      Dictionary<AbstractActionRuntime, bool> _visibleStateMemoryToAvoidBlink = new Dictionary<AbstractActionRuntime,bool>();

      /// <summary>
      /// ShowOnDisabled lets the hint show on a disabled button, where it matters most. Buttons
      /// without a WecpofCommand keep their tooltip.
      /// </summary>
      private static void UpdateHintText(object sender)
      {
         ToolTipService.SetShowOnDisabled(sender as Button, true);
         if ((sender as Button).Command is WecpofCommand)
            ToolTipService.SetToolTip(sender as Button, ((sender as Button).Command as WecpofCommand).GetHintText((sender as Button).IsEnabled));
      }

      /// <summary>
      /// Starts at 100. DoubleSearchLimit doubles it (100, 200, 400), and a MaxFetch tag can raise
      /// it but never lower it.
      /// </summary>
      int _maxSearchResultCount=100;

      public void DoubleSearchLimit()
      {
         _maxSearchResultCount += _maxSearchResultCount;
      }

      public void ExecuteSearch()
      {
         ExecuteSearch_TheActualSelfVMCallback();
      }

      /// <summary>
      /// Records the search in the work trail and runs SearchLogic with the current limit. Back on
      /// the main thread it selects the first result row, highlights the configured column and
      /// checks whether the limit was reached.
      /// </summary>
      private void ExecuteSearch_TheActualSelfVMCallback()
      {
         EcoServiceHelper.GetEcoService<Eco.Services.IAsyncSupportService>(_es).PerformTaskNowIfInAsyncThread(() =>
         {
            
            List<ViewModelClass> seekerVMCInEffect;
            _winEnv.WorkTrailInfo_Seek(viewModelUC.ViewModelName);

            SearchLogic.ExecuteSearch(_es, viewModelUC.ViewModel, ref _searchbatch, ref _oldseekvalues, out seekerVMCInEffect, _maxSearchResultCount, false);

            EcoServiceHelper.GetEcoService<Eco.Services.IAsyncSupportService>(_es).DispatchTaskToMainThread(() =>
            {
               FocusFirstRowInSearchResultIfAvailable(viewModelUC.ViewModel);
               DoHiliteOfUsedColumnIfAvailable(viewModelUC.ViewModel, _searchbatch, seekerVMCInEffect);
               CheckIfSearchReachedLimit(viewModelUC.ViewModel);
            });
         });
      }

      public event EventHandler<NotifyAboutSearchLimitArgs> NotifyAboutSearchLimit;

      /// <summary>
      /// With paging, only the page control is updated. Otherwise the event fires when the result
      /// count reaches the limit. For example, limit 100 with 100 results notifies, and 99 results
      /// do not. A subscriber can respond by calling DoubleSearchLimit.
      /// </summary>
      private void CheckIfSearchReachedLimit(ViewModel viewModel)
      {
         IElement oi = viewModel.GetOclVariableValueFromName("vSeekerResult");
         if (viewModelUC.HasPaging())
         {
            viewModelUC.UpdatePageControlAfterSearch();
         }
         else
         {
            if (oi is IObjectList)
               if ((oi as IObjectList).Count >= _maxSearchResultCount)
               {
                  if (NotifyAboutSearchLimit != null)
                  {
                     NotifyAboutSearchLimit(this, new NotifyAboutSearchLimitArgs() { ViewModel = viewModel, CurrentLimit = _maxSearchResultCount });
                  }
               }
         }
      }

      /// <summary>
      /// Targets grids whose root column expression mentions vSeekerResult. EnsureBindingList is
      /// called first so Items is populated before the count check. The first row is selected only
      /// in full-row mode.
      /// </summary>
      private void FocusFirstRowInSearchResultIfAvailable(ViewModel viewModel)
      {
         foreach (ViewModelClass vmc in viewModel.AllViewModelClasses.Values)
         {
            if (vmc.DisplayAsGrid && vmc.RootColumn.Expression.Contains("vSeekerResult"))
            {
               if (vmc.RootColumn.SpawnedArtifacts.ContainsKey("grid"))
               {
                  DataGrid grid = vmc.RootColumn.SpawnedArtifacts["grid"] as DataGrid;
                  if (grid != null && grid.Tag is ViewModelClass && (grid.Tag as ViewModelClass).Handle != null) (grid.Tag as ViewModelClass).Handle.EnsureBindingList();
                  if (grid != null && grid.Items.Count > 0)
                  {
                     if (grid.SelectionUnit == DataGridSelectionUnit.FullRow)
                        grid.SelectedItem = grid.Items[0];
                  }
               }
            }
         }
      }

      /// <summary>
      /// Reads the HiliteGridColumn tag from the seeker class at index searchbatch. The value must
      /// split into exactly two parts, "Class.Column", for example "Orders.Number". The matching
      /// column is found by name or runtime name and highlighted, and every other grid column of
      /// that class is un-highlighted. Headers not of the filter-and-hilite type are replaced by
      /// plain or yellow extra-bold TextBlocks.
      /// </summary>
      private void DoHiliteOfUsedColumnIfAvailable(ViewModel viewModel, int searchbatch, List<ViewModelClass> seekerVMCInEffect)
      {
         if (seekerVMCInEffect.Count > searchbatch)
         {
            ITaggedValue tv = seekerVMCInEffect[searchbatch].TaggedValues.GetItemByTag(EcoTaggedValues.HiliteGridColumn.Tag);
            if (tv != null && tv.Value != null)
            {
               string[] s = tv.Value.Split('.');
               if (s.Length == 2)
               {
                  ViewModelClass vmc = viewModel.FindViewModelClassFromNameOrRuntimeName(s[0]);

                  if (vmc != null)
                  {
                     foreach (ViewModelColumn vc in vmc.Columns)
                     {

                        DataGridColumn dgc = null;

                        if (vc.SpawnedArtifacts.ContainsKey("control"))
                           dgc = vc.SpawnedArtifacts["control"] as DataGridColumn;

                        if (dgc != null)
                        {
                           if (vc.Name == s[1] || vc.RuntimeName == s[1])
                           {
                              if (dgc.Header is Eco.ViewModel.WPF.GridThatHandlesHeaderWithFilterAndHilite)
                                 (dgc.Header as Eco.ViewModel.WPF.GridThatHandlesHeaderWithFilterAndHilite).TurnOnHilite(true);
                              else
                                 dgc.Header = new TextBlock() { Text = vc.PresentationString, FontWeight = FontWeights.ExtraBold, Background = new SolidColorBrush(Colors.Yellow) };
                           }
                           else
                           {
                              if (dgc.Header is Eco.ViewModel.WPF.GridThatHandlesHeaderWithFilterAndHilite)
                                 (dgc.Header as Eco.ViewModel.WPF.GridThatHandlesHeaderWithFilterAndHilite).TurnOnHilite(false);
                              else
                                 dgc.Header = new TextBlock() { Text = vc.PresentationString };

                           }
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// In modal state, ModalOkPrecedence confirms the modal. Otherwise ModalOkPrecedence or
      /// DefaultAction runs the first enabled action that brings up a view model for the element's
      /// type. Any other setting leaves the event unhandled.
      /// </summary>
      void viewModelWPFUserControl1_OnDoubleClickInGrids(object sender, OnDoubleClickInGridsArgs e)
      {
         EcoTaggedValues.WECPOFDoubleClickActionEnum a = EcoTaggedValues.WECPOFDoubleClickAction.GetValue(e.ViewModelClass.TaggedValues);

         if (_WECPOFTabBasedScreen.IsModalState && a == EcoTaggedValues.WECPOFDoubleClickActionEnum.ModalOkPrecedence)
         {
            _WECPOFTabBasedScreen.DoModalOk();
            e.Handled = true;
         }
         else
            if (e.Element != null && e.ViewModelClass != null
                  && (a == EcoTaggedValues.WECPOFDoubleClickActionEnum.ModalOkPrecedence
                        || a == EcoTaggedValues.WECPOFDoubleClickActionEnum.DefaultAction))
            {
               _winEnv.MenuHandling.ExecuteFirstEnabledActionOnClassThatBringsUpViewModel(e.Element.UmlType, e.ViewModelClass, _winEnv.MenuHandling.GetTargetObjectForAction(e.ViewModelClass));
               e.Handled = true;
            }

      }

      void ViewModel_OnViewModelActionPopulate(object sender, OnViewModelActionPopulateEventArgs e)
      {
         // Keeps the items already present and adds no auto-form action.
         e.ClearOldItems = false;
         e.AddAutoFormAction = false;
      }

      internal void HandleButtonAction(object s, OnViewModelActionExecuteEventArgs args)
      {
         // Lets callers outside the view model's events use the same execution path as view model
         // actions.
         ViewModel_OnViewModelActionExecute(s, args);
      }

      /// <summary>
      /// Without an abstract action the standard implementation continues, except for seek actions.
      /// A seek action applies MaxFetch, then runs either the built-in search (empty expression) or
      /// its action-language expression, with the current object of the column's class and the view
      /// model's external variables. The busy animation is wrapped in try/finally. With an abstract
      /// action, this class handles it.
      /// </summary>
      private void ViewModel_OnViewModelActionExecute(object sender, OnViewModelActionExecuteEventArgs e)
      {
         
         AbstractActionRuntime aa = e.ViewModelColumn.GetAbstractAction();
         if (aa == null)
         {
            e.ContinueWithStandardImplementation = true;
            
            if (e.ViewModelColumn.IsSeekAction())
            {                              
                  ITaggedValue t = e.ViewModelColumn.TaggedValues.GetItemByTag("MaxFetch");
                  int iNewMax;
                  // For example, MaxFetch "500" with a limit of 100 gives 500, "50" keeps 100, and
                  // non-numeric text is ignored.
                  if (t != null && int.TryParse(t.Value, out iNewMax))
                  {                     
                     if (_maxSearchResultCount < iNewMax)
                        _maxSearchResultCount = iNewMax;
                  }
                  
                  try
                  {                     
                     (_winEnv as WECPOFTabBased).StartBusyAninmation();
                     if (string.IsNullOrEmpty(e.ViewModelColumn.Expression))
                        ExecuteSearch();
                     else
                     {
                        _winEnv.WorkTrailInfo_EalAction(e.ViewModelColumn .ViewModel.Name ,e.ViewModelColumn.ViewModelClass.RuntimeName + "." + e.ViewModelColumn.RuntimeName);
                        ViewModel vm=e.ViewModelColumn.ViewModel;
                        vm.EcoServiceProvider.GetEcoService<Eco.Services.IAsyncSupportService>().PerformTaskNowIfInAsyncThread(() =>
                        {
                           
                           (vm.EcoServiceProvider.GetEcoService<IActionLanguageService>()).Execute(vm.GetOclVariableValueFromName(e.ViewModelColumn.ViewModelClass.NameOfCurrentVariable_Ocl()), e.ViewModelColumn.Expression, vm.GetIExternalVariableList());
                           
                        });
                     }
                     e.ContinueWithStandardImplementation = false;
                  }
                  finally
                  {
                     (_winEnv as WECPOFTabBased).BusyAninmationConsiderStop();
                  }
            }
            else
            {
               _winEnv.WorkTrailInfo_EalAction(e.ViewModelColumn.ViewModel.Name, e.ViewModelColumn.ViewModelClass.RuntimeName + "." + e.ViewModelColumn.RuntimeName);
            }
         }
         else
         {
            e.ContinueWithStandardImplementation = false;
            HandleExecutionOfAbstractAction(aa, e.ViewModelColumn.ViewModelClass, null);
         }
      }

      /// <summary>
      /// Actions listed here are skipped by HandleExecutionOfAbstractAction. An action's entry is
      /// removed by a task queued after it executes.
      /// </summary>
      List<AbstractActionRuntime> _currentlyExecutingPeriodicActions = new List<AbstractActionRuntime>();

      /// <summary>
      /// A supplied non-null root counts as enabled without asking EnableAction. Otherwise the menu
      /// handling decides. The action runs only when the class has FunctionToFindCurrent, which
      /// supplies the target root if none was given.
      /// </summary>
      private void HandleExecutionOfAbstractAction(AbstractActionRuntime aa, ViewModelClass vmccontext, IEcoObject rootIfSet)
      {
         bool isSeeker;
         bool isok;
        
         if (rootIfSet != null && !rootIfSet.IsNull()) isok = true;
         else 
            isok = _winEnv.MenuHandling.EnableAction(aa, vmccontext, out isSeeker);

         if (isok)
         {
            if (vmccontext.FunctionToFindCurrent != null)
            {
               if (!_currentlyExecutingPeriodicActions.Contains(aa))
               {
                  try
                  {
                     (_winEnv as WECPOFTabBased).StartBusyAninmation();
                     if (rootIfSet == null)
                        rootIfSet = vmccontext.FunctionToFindCurrent.Invoke(vmccontext) as IEcoObject;
                     
                     _winEnv.MenuHandling.ExecuteAction(rootIfSet, aa, _es, vmccontext.ViewModel, vmccontext, _winEnv, true);
                     Eco.Services.EcoServiceHelper.GetAsyncSupportService(_es).PerformTaskAsync(() =>
                        {
                           _currentlyExecutingPeriodicActions.Remove(aa);
                        });                     
                  }
                  finally
                  {
                     (_winEnv as WECPOFTabBased).BusyAninmationConsiderStop();
                  }
               }
            }
         }

      }

      /// <summary>
      /// An action that brings up another view model, raised from a truly async context, is
      /// dispatched to the main thread. Otherwise it runs directly. The default handling is
      /// suppressed in every case.
      /// </summary>
      void ViewModel_OnBringUpViewPreview(object sender, OnBringUpViewPreviewEventArgs e)
      {
         if (e.AbstractAction != null &&
             !string.IsNullOrEmpty(e.AbstractAction.BringUpViewModel_RuntimeName) &&
             EcoServiceHelper.GetAsyncSupportService(_es).CurrentContextIsTrulyAsync )
         {
            EcoServiceHelper.GetEcoService<Eco.Services.IAsyncSupportService>(_es).DispatchTaskToMainThread(() =>
            {
               HandleExecutionOfAbstractAction(e.AbstractAction, e.ViewModelClass, e.Element as IEcoObject);
            });
         }
         else
         {
            HandleExecutionOfAbstractAction(e.AbstractAction, e.ViewModelClass, e.Element as IEcoObject);
         }

         e.ContinueWithDefault = false;
      }

      #region WECPOFCommon 

      /// <summary>
      /// Set in the constructor when any view model class is used for seeker columns. It changes
      /// key handling, adds the new-object subscription and skips constraint checks.
      /// </summary>
      public bool IsSeeker { get; private set; }

      public bool HasExecuteOnInitialShow { get; private set; }

      #endregion WECPOFCommon               

      public static int kMaxHeaderLen = 30;

      /// <summary>
      /// Stores an action and invokes it when NotifyOnIdle is called.
      /// </summary>
      [Obsolete("SomeThingToGetQueue is deprecated, please use new DisplayQueueThis instead.")]
      public class SomeThingToGetQueue : Eco.Handles.INotifyOnIdle
      {
         private Action _task;
         public SomeThingToGetQueue(Action t)
         {
            _task = t;
         }
         public void NotifyOnIdle()
         {
            _task.Invoke();
         }
      }



      private IWECPOFWindowEnvironment _winEnv;
      private EcoSpace _es;
      private ViewModelWPFUserControl viewModelUC;
      private WECPOFTabBasedScreen _WECPOFTabBasedScreen;
      private List<ViewModelClass> _viewModelClassesThatAlwaysShouldShowCommands = new List<ViewModelClass>();
      /// <summary>
      /// Index in _allLoaded where the next scan for new objects starts.
      /// </summary>
      private int _lastHandldedAllLoaded = 0;

      Eco.Subscription.EventSubscriber _subsForConstraints;

      private IObjectList _allLoaded;
      private bool _invalidatedTheSearchForNewObjects;

      /// <summary>
      /// Starts as true so the first receive call schedules a constraint check.
      /// </summary>
      private bool _subsForConstraintsUpdated = true;
      private bool _isTornDown;

      private Dictionary<DataGrid, INotifyCollectionChanged> _allGridsCatchNewObjects = new Dictionary<DataGrid, INotifyCollectionChanged>();
      /// <summary>
      /// The control believed to hold focus. It selects which class's commands join the side panel,
      /// and null means only the root and always-show classes.
      /// </summary>
      private Control _bestguessfocusedcontrol;
      private Eco.Subscription.EventSubscriber _subsForDirty;
      private bool _UpdateHeaderAlreadyPending = false;

      

      private bool _pendingAyncsButtonsUpdate;
      private IObject _rootobjectToSuperwise;
      private bool _reEntryGuard;
      private bool _currentlyUpdatingConstraints;

      /// <summary>
      /// Messages from the last constraint check. They are filled and read under the lock on
      /// _subsForConstraints.
      /// </summary>
      private List<string> _errors = new List<string>();
      private List<string> _warnings = new List<string>();
      private List<string> _info = new List<string>();
      StackPanel _stackPanelForConstraints;

      /// <summary>
      /// Height of the spacer panels placed before each button section and at each separator.
      /// </summary>
      private int kButtonSectionMargin=14;

      /// <summary>
      /// Returns true without asking when there are no errors. Otherwise it shows a Yes/No box
      /// listing each error on its own line, and No returns false. Warnings and information
      /// messages do not block.
      /// </summary>
      public bool CheckIfSaveReallyIsOkDueToPotentialErrors()
      {
         if (_errors != null && _errors.Count>0)
         {
            string errors="";

            foreach (string s in _errors)
               errors+=s+"\r\n";
            if (MessageBox.Show("There are errors in the information. Do you really want to save anyway?"+"\r\n"+"\r\n "+errors, "", MessageBoxButton.YesNo) == MessageBoxResult.No)
               return false;
         }
         return true;
      }

      /// <summary>
      /// Created only in modal state. While non-null, IsOkEnabled reads the OK-enable column
      /// instead of returning true.
      /// </summary>
      private Button _theOkButton;
   }
}
