/*
 * Shows an Eco object, or a search over one class, in a WPF window built from view model user
 * controls. Static factories keep one window per object, one per eco space and class, and one per
 * service provider. Each factory records its window in a static collection and hooks Closed so the
 * entry is removed again. Show(IObject) builds the grid through GetDisplayGrid, then subscribes to
 * the object and to the eco space. The title follows changes, and the window closes when the
 * object is deleted or the space is deactivated. View model action buttons reach
 * AutoFormButtonActions, which picks a behaviour from the column identity's suffix.
 */
using System.Linq;
using Eco.Subscription;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;
using System.Windows.Controls;
using System.Windows;
using System;
using System.Windows.Media;
using System.Windows.Media.Media3D;

using Eco.Services;
using System.Windows.Input;
using System.Collections.Generic;
using Eco.Handles;
using NorviRen.WPF.Media3D;
using NorviRen.WPF;
using Eco.ObjectRepresentation;

namespace Eco.ViewModel.WPF
{
    /// <summary>
    /// Interaction logic for AutoFormWPF.xaml
    /// </summary>
    // description: base partial class for a WPF autoform window
    public partial class AutoFormWPF : Window, IDisposable
    {
        /// <summary>
        /// Root object of the form, set by GetDisplayGrid. The title subscription, the drag ball
        /// and the _Open and _Seek actions all read it.
        /// </summary>
        private Eco.ObjectRepresentation.IObject _theobject;
        private EventSubscriber _EventSubscriber; // subscriber used to notice change in the root object of the AutoForm
        private EventSubscriber _EventSubscriberDeactivate; // subscriber used to close the form when the EcoSpace is deactivated.
        /// <summary>
        /// Keyed by view model column name, so each multilink column gets exactly one tab, however
        /// often its button is pressed.
        /// </summary>
        private Dictionary<string, TabItem> _multilinktabs = new Dictionary<string, TabItem>(); // store for TabItem for all multilinked objects in the datamodel.
        private TabItem _tabForStates; // the tabitem that should contain all state buttons
        private bool _isDisposed = false;
        private bool _draggballMouseDown = false; // internal state variable that is true when we wait for the dragball to be released.
        /// <summary>
        /// Guards against attaching the action handler again when FactoryShow re-shows an existing
        /// form. Without it, every re-show would add another handler and each button press would
        /// run its action several times.
        /// </summary>
        private bool _actionHandlerAdded = false; // true once the view model action handler of the main control is attached.

        #region BuildForm representation of model elements

        #region factory//static fields and methods to create forms only once per object

        /// <summary>
        /// Static map from object to its open form, so FactoryShow reuses a window instead of
        /// opening a second one for the same object.
        /// </summary>
        private static Dictionary<Eco.ObjectRepresentation.IObject, AutoFormWPF> _factoryForms = new Dictionary<Eco.ObjectRepresentation.IObject, AutoFormWPF>();

        /// <summary>
        /// Raised for every window a factory creates, including seekers and tetrahedron windows.
        /// The sender is always the _factoryForms dictionary, whichever factory raised it.
        /// </summary>
        public static event EventHandler<NewAutoFormWPFCreatedEventArgs> OnNewAutoFormWPFCreated;

        public static void FactoryShow(Eco.ObjectRepresentation.IObject theobject)
        {
            // The normalised value is both the dictionary key and the value captured by the Closed
            // handler below, so FactoryClose removes exactly the entry added here.
            theobject = theobject.AsIObject();

            if (!_factoryForms.ContainsKey(theobject))
            {
                var theAutoFormWPF = new AutoFormWPF();
                _factoryForms.Add(theobject, theAutoFormWPF);

                if (OnNewAutoFormWPFCreated != null)
                    OnNewAutoFormWPFCreated(_factoryForms, new NewAutoFormWPFCreatedEventArgs() { AutoFormWPF = theAutoFormWPF});

                // Closing the window by any means runs FactoryClose, which removes the dictionary
                // entry and disposes the form.
                theAutoFormWPF.Closed += delegate (object s, EventArgs e)
                {
                    FactoryClose(theobject);
                };
            }
            // Show(theobject) runs on every call, for new and reused forms alike. It rebuilds the
            // grid and creates a new object subscription each time.
            _factoryForms[theobject].ModalButtons.Visibility = Visibility.Collapsed;
            _factoryForms[theobject].Show(theobject);
            _factoryForms[theobject].BringIntoView();
            _factoryForms[theobject].Activate();
        }

        public static void FactoryCloseAllForms()
        {
            // Snapshots the values and clears the dictionary before closing. Each Close raises
            // Closed, which calls FactoryClose; with the dictionary already empty that call finds
            // nothing. The loop also iterates a copy, so the collection is not changed under it.
            var list = _factoryForms.Values.ToArray();
            _factoryForms.Clear();
            foreach (var wind in list)
            {
                if (wind.IsVisible) wind.Close();
                wind.Dispose();

            }
            // Seeker forms are handled the same way. The outer dictionary is cleared first, so
            // FactoryCloseSeeker triggered from Closed finds no entry.
            var seekerforms = _factorySeekerForms.Values.ToArray();
            _factorySeekerForms.Clear();
            foreach (var wdict in seekerforms)
            {
                var wd = wdict.Values.ToArray();
                wdict.Clear();
                foreach (var window in wd)
                {
                    if (window.IsVisible) window.Close();
                    window.Dispose();
                }
            }

        }

        public static void FactoryClose(Eco.ObjectRepresentation.IObject theobject)
        {
            // An object with no registered form is ignored.
            if (_factoryForms.ContainsKey(theobject))
            {
                var form = _factoryForms[theobject];
                // The entry is removed before Close, so the Closed handler's call back into
                // FactoryClose finds no entry and the form is not closed or disposed twice. The
                // IsVisible check skips Close when the call itself comes from the Closed event.
                _factoryForms.Remove(theobject);
                if (form.IsVisible) form.Close();
                form.Dispose();
            }
        }
        #endregion

        #region factory for seeker forms

        /// <summary>
        /// Seeker forms are grouped by eco space, then by class, giving at most one seeker window
        /// per class in each eco space.
        /// </summary>
        private static Dictionary<IEcoSpaceService, Dictionary<IClass, AutoFormWPF>> _factorySeekerForms = new Dictionary<IEcoSpaceService, Dictionary<IClass, AutoFormWPF>>();

        /// <summary>
        /// Static, so every non-modal seeker shares the same list of previous search values passed
        /// by ref to SearchLogic.ExecuteSearch.
        /// </summary>
        private static List<object> _oldseekvalues = new List<object>(); // variable to store the latest search result. 

        public static void FactoryShowSeeker(IEcoSpaceService sp, IClass c)
        {
            // The eco space resolved from sp is the key used for registration, for lookup and in
            // the Closed handler.
            IEcoSpaceService spe = sp.GetEcoSpace();
            if (!_factorySeekerForms.ContainsKey(sp.GetEcoSpace()))
                _factorySeekerForms.Add(spe, new Dictionary<IClass, AutoFormWPF>());
            if (!_factorySeekerForms[spe].ContainsKey(c))
            {
                var theAutoFormWPF = new AutoFormWPF();
                _factorySeekerForms[spe].Add(c, theAutoFormWPF);
                if (OnNewAutoFormWPFCreated != null)
                    OnNewAutoFormWPFCreated(_factoryForms, new NewAutoFormWPFCreatedEventArgs() { AutoFormWPF = theAutoFormWPF });

                theAutoFormWPF.Closed += delegate(object s, EventArgs e)
                                             {
                                                 FactoryCloseSeeker(spe, c);
                                             };
                // Must run before the control tweaks below, because it sets the view model name,
                // eco space, title and InfoGrid visibility.
                theAutoFormWPF.InitSeekerContent(spe, c);
                theAutoFormWPF.ModalButtons.Visibility = Visibility.Collapsed;
                // The drag ball is hidden because the seeker has no root object to drag, and the
                // drag handlers are only attached in Show(IObject). The modal buttons are hidden
                // because this seeker is not a dialog.
                theAutoFormWPF.DragBall.Visibility = Visibility.Collapsed;
                theAutoFormWPF.InfoGrid.Visibility = Visibility.Collapsed;
                theAutoFormWPF.MainScrollViewer.HorizontalScrollBarVisibility =
                    ScrollBarVisibility.Disabled;
                theAutoFormWPF.MainScrollViewer.VerticalScrollBarVisibility =
                    ScrollBarVisibility.Disabled;
                
                // Runs the search against the form's own view model, capped at the view model's
                // max fetch. It then queues the paging refresh on the main thread, because that
                // refresh updates WPF controls.
                theAutoFormWPF.ViewModelUserControl.ViewModel.OnSelfVMSearch+=
                    delegate(object s, ViewModel.Runtime.ViewModel.SearchArgs e)
                        {
                            int oldcount = 0;
                            List<ViewModelClass> resultlist;
                            var maxFetch = theAutoFormWPF.ViewModelUserControl.ViewModel.GetMaxFetch();
                            Eco.ObjectRepresentation.IEcoServiceProvider thesp = sp.GetEcoSpace() as Eco.ObjectRepresentation.IEcoServiceProvider;
                            SearchLogic.ExecuteSearch(thesp, theAutoFormWPF.ViewModelUserControl.ViewModel, ref oldcount, ref _oldseekvalues, out resultlist, maxFetch, false);
                            EcoServiceHelper.GetAsyncSupportService(thesp).DispatchTaskToMainThread(
                                delegate()
                                    {
                                        CheckIfSearchReachedLimit(theAutoFormWPF.ViewModelUserControl);
                                    });
                        };

                theAutoFormWPF.Show();
            }
            // The same lookup serves a form just created here and one already open, so a repeat
            // call only brings the existing seeker forward.
            var form = _factorySeekerForms[spe][c];
            form.BringIntoView();
            form.Activate();
        }

        /// <summary>
        /// Refreshes the page control after a search, but only when the user control has paging.
        /// </summary>
        private static void CheckIfSearchReachedLimit(ViewModelWPFUserControl viewModelUC)
        {
            IElement theSeekerResult = viewModelUC.ViewModel.GetOclVariableValueFromName("vSeekerResult");
            if (viewModelUC.HasPaging())
            {
                viewModelUC.UpdatePageControlAfterSearch();
            }
        }

        /// <summary>
        /// Opens a new, unregistered seeker as a modal dialog and returns the objects the user
        /// selected. Returns null when the dialog is cancelled.
        /// </summary>
        public static IObjectList FactoryShowSeeker_ModalReturnPicked(IEcoServiceProvider sp, IClass c)
        {
            var theAutoFormWPF = new AutoFormWPF();
            if (OnNewAutoFormWPFCreated != null)
                OnNewAutoFormWPFCreated(_factoryForms, new NewAutoFormWPFCreatedEventArgs() { AutoFormWPF = theAutoFormWPF });
            
            // InitSeekerContent collapses InfoGrid, so the visibility settings below must come
            // after it to override that.
            theAutoFormWPF.InitSeekerContent(sp.GetEcoService<IEcoSpaceService>(), c);
            theAutoFormWPF.ModalButtons.Visibility = Visibility.Visible;
            theAutoFormWPF.DragBall.Visibility = Visibility.Collapsed;
            theAutoFormWPF.InfoGrid.Visibility = Visibility.Visible;
            // Appended after InitSeekerContent has set the title to "Seeker for " plus the class
            // name.
            theAutoFormWPF.Title += " - select 1 and press Ok to link";

            // ShowDialog blocks until DialogResult is set by the OK or Cancel handler at the end
            // of this class, or until the window closes. Only true returns the picked list.
            if (theAutoFormWPF.ShowDialog().Value)
            {
                // return value
                return theAutoFormWPF.ViewModelUserControl.ViewModel.GetOclVariableValueFromName("vSelected_SearchResult") as IObjectList;
            }
            // return null, because modal form was cancelled
            return null;
        }

        /// <summary>
        /// Removes one seeker entry and drops the eco space's inner dictionary once its last class
        /// is gone, so later FactoryShowSeeker calls rebuild it. Unknown keys are ignored.
        /// </summary>
        private static void FactoryCloseSeeker(IEcoSpaceService sp, IClass c)
        {
            if (_factorySeekerForms.ContainsKey(sp))
            {
                if (_factorySeekerForms[sp].ContainsKey(c))
                {
                    var form = _factorySeekerForms[sp][c];
                    // Removed before Close so the Closed handler's re-entry finds nothing to do.
                    _factorySeekerForms[sp].Remove(c);
                    if (form.IsVisible) form.Close();
                    if (_factorySeekerForms[sp].Count == 0)
                    {
                        _factorySeekerForms.Remove(sp);
                    }
                }
            }
        }
        #endregion

        #region factory for 3D tetraheron cloud windows

        /// <summary>
        /// One tetrahedron window per service provider. DNA windows, by contrast, are kept in a
        /// list and a new one is created on every call.
        /// </summary>
        private static Dictionary<IEcoServiceProvider, TetrahedronsWindow> _factoryTetrahedronForms = new Dictionary<IEcoServiceProvider, TetrahedronsWindow>();
        private static List<TetrahedronsDNAWindow> _factoryTetrahedronDNAForms = new List<TetrahedronsDNAWindow>();

        public static void FactoryShowTetrahedrons(IEcoServiceProvider sp)
        {
            if (!_factoryTetrahedronForms.ContainsKey(sp))
            {
                var tetrahedrons_window = new TetrahedronsWindow(sp);
                _factoryTetrahedronForms.Add(sp, tetrahedrons_window);
                if (OnNewAutoFormWPFCreated != null)
                    OnNewAutoFormWPFCreated(_factoryForms, new NewAutoFormWPFCreatedEventArgs() { AutoFormWPF = tetrahedrons_window });

                tetrahedrons_window.Closed += delegate (object s, EventArgs e)
                {
                    FactoryCloseTetrahedronForm(sp);
                };
            }
            _factoryTetrahedronForms[sp].Show();
            _factoryTetrahedronForms[sp].BringIntoView();
            _factoryTetrahedronForms[sp].Activate();
        }

        public static void FactoryShowTetrahedronsDNA(IEcoServiceProvider sp, OclVariable theResultVar)
        {
            // No lookup is done here, so each call opens a separate DNA window for the given
            // result variable.
            var tetrahedrons_window = new TetrahedronsDNAWindow(sp, theResultVar);
            _factoryTetrahedronDNAForms.Add(tetrahedrons_window);
            if (OnNewAutoFormWPFCreated != null)
                OnNewAutoFormWPFCreated(_factoryForms, new NewAutoFormWPFCreatedEventArgs() { AutoFormWPF = tetrahedrons_window });

            tetrahedrons_window.Closed += delegate (object s, EventArgs e)
            {
                FactoryCloseTetrahedronDNAForm(tetrahedrons_window);
            };

            tetrahedrons_window.Show();
            tetrahedrons_window.BringIntoView();
            tetrahedrons_window.Activate();
        }

        public static void FactoryCloseTetrahedronForm(IEcoServiceProvider sp)
        {
            // Same order as FactoryClose: remove first, then close only if still visible, so the
            // Closed handler does not loop.
            if (_factoryTetrahedronForms.ContainsKey(sp))
            {
                var form = _factoryTetrahedronForms[sp];
                _factoryTetrahedronForms.Remove(sp);
                if (form.IsVisible) form.Close();
            }
        }

        public static void FactoryCloseTetrahedronDNAForm(TetrahedronsDNAWindow form)
        {
            // Unknown windows are ignored. Removing before Close keeps the Closed callback from
            // acting twice.
            if (_factoryTetrahedronDNAForms.Contains(form))
            {
                _factoryTetrahedronDNAForms.Remove(form);
                if (form.IsVisible) form.Close();
            }
        }

        #endregion

        /// <summary>
        /// Prepares this form as a seeker for class c: a class-tinted background, a seeker view
        /// model generated for the class, the eco space binding, and closing when the space is
        /// deactivated. No root object is set.
        /// </summary>
        private void InitSeekerContent(IEcoSpaceService sp, IClass c)
        {
            var form_grid_background_color = GetColorBasedOnType(c); // the background color of the autoform grid for this class.
            MainGrid.Background = new SolidColorBrush(form_grid_background_color);

            var viewmodel_build_instance = new ViewModelXmlSeekerBasedOnType();
            this.ViewModelUserControl.LabelOnTop = true;
            var eco_space = sp.GetEcoSpace() as DefaultEcoSpace;
            // The returned name is what the view model control loads, so the seeker layout comes
            // from the generated view model.
            var viewModelName = viewmodel_build_instance.GetAutoFormSeekerForTypeReturnName(eco_space, c, "");
            this.ViewModelUserControl.ViewModelName = viewModelName;
            this.ViewModelUserControl.SetEcoSpace(eco_space);
            this.Title = "Seeker for " + c.Name;
            InitDeactivateSubscription(eco_space);
            this.ViewModelUserControl.VerticalAlignment = VerticalAlignment.Stretch;
            this.InfoGrid.Visibility = Visibility.Collapsed;
        }

        #endregion
        #region constructor

        /// <summary>
        /// Internal, so forms are created through the static factories or by this assembly's own
        /// code.
        /// </summary>
        internal AutoFormWPF()
            : base()
        {

            InitializeComponent();
            this.Width = 450;
            this.Height = 400;
            // F4 pressed on a data grid cell walks up the visual tree from that cell to the first
            // enclosing DataGrid and toggles its cell selection mode. If no DataGrid is found, the
            // loop ends when GetParent returns null.
            PreviewKeyDown += delegate (object s, KeyEventArgs e)
            {
                if (e.Key == Key.F4 && e.OriginalSource is DataGridCell)
                {
                    var o = e.OriginalSource as DependencyObject;
                    while (o != null)
                    {
                        if (o is DataGrid)
                        {
                            ViewModelWPFUserControl.ToggleCellSelectOnGrid(o as DataGrid);
                            break;
                        }
                        o = VisualTreeHelper.GetParent(o);
                    }

                }
            };


        }

        #endregion


        #region Instructions

        /// <Description>
        /// Sets up the view model content and styling of the form for the given object and returns the main grid.
        /// </Description>


        public Grid GetDisplayGrid(Eco.ObjectRepresentation.IObject theobject)
        {
            // Must be set first, because the title, drag and action code all read _theobject.
            _theobject = theobject;
            var form_grid_background_color = GetColorBasedOnType(_theobject.UmlClass); // the background color of the autoform grid for this class.
            MainGrid.Background = new SolidColorBrush(form_grid_background_color);

            var ViewmodelBuildInstance = new ViewModelXmlSimplifiedBasedOnType();
            this.ViewModelUserControl.LabelOnTop = true;
            var eco_space = EcoServiceHelper.GetEcoSpaceService(theobject.ObjectInstance.ServiceProvider) as DefaultEcoSpace;
            // Builds a simplified view model for the object's class and returns its name. The same
            // builder instance is captured by the action handler for creating tab view models
            // later.
            var viewModelName = ViewmodelBuildInstance.CreateAndReturnName(theobject.UmlClass, eco_space, "");
            this.ViewModelUserControl.ViewModelName = viewModelName;
            this.ViewModelUserControl.SetEcoSpace(eco_space);
            this.ViewModelUserControl.RootObject = theobject;
            // Provisional title of view model name plus external id. Show replaces it with the
            // subscribed OCL title.
            this.Title = viewModelName + " " + eco_space.ExternalIds.IdForObject(theobject);

            if (!_actionHandlerAdded)
            {
                _actionHandlerAdded = true;
                // The handler captures theobject and ViewmodelBuildInstance from the first call,
                // so re-shows keep using those captured values.
                this.ViewModelUserControl.ViewModel.OnViewModelActionExecute += delegate (object s, OnViewModelActionExecuteEventArgs e)
                {
                    AutoFormButtonActions(theobject, e, ViewmodelBuildInstance, eco_space);
                };
            }
            return this.MainGrid;
        }

        #endregion

        #region  Code

        // description: initialises the window and all its content, such as styling, content binding and dragAndDrop functionality.
        public void Show(Eco.ObjectRepresentation.IObject theobject)
        {
            // The grid is built before the window appears. Show then sets up the subscriptions
            // that keep the form in step with the object.
            GetDisplayGrid(theobject);
            base.Show();
            var sp = theobject.ServiceProvider;
            _EventSubscriber = new EventSubscriber();
            // Runs on any notification from the value subscription or the title expression. If the
            // object is deleted, it cancels further notifications and closes the window. Otherwise
            // it re-evaluates the title. Both branches run through DispatchTaskToMainThread.
            _EventSubscriber.Receive += delegate
                                            {
                                                if (_theobject.Deleted)
                                                {
                                                    _EventSubscriber.CancelAllSubscriptions();
                                                    EcoServiceHelper.GetAsyncSupportService(sp).DispatchTaskToMainThread(delegate
                                                                                                         {
                                                                                                             this.Close();
                                                                                                         });
                                                }
                                                else
                                                {
                                                    EcoServiceHelper.GetAsyncSupportService(sp).DispatchTaskToMainThread(delegate
                                                                                                         {
                                                                                                             // Title has the form type name, external id, then
                                                                                                             // the object's string value, separated by " - ".
                                                                                                             Title = (string)EcoServiceHelper.GetOclService(sp).Evaluate(_theobject, "self.oclType.asstring+' - '+self.ExternalId+' - '+self.asstring").AsObject;
                                                                                                         });
                                                }
                                            };
            // Value subscription plus the EvaluateAndSubscribe below: changes to the object or to
            // anything the title expression reads both reach the Receive handler.
            _theobject.SubscribeToValue(_EventSubscriber.AsISubscriber);
            Title = (string)EcoServiceHelper.GetOclService(sp).EvaluateAndSubscribe(_theobject, "self.oclType.asstring+' - '+self.ExternalId+' - '+self.asstring", _EventSubscriber.AsISubscriber, _EventSubscriber.AsISubscriber).AsObject;
            InitDeactivateSubscription(sp);
            // Drag handlers are attached only here, so seeker forms, which never call this method,
            // have a drag ball without behaviour.
            DragFromBall.PreviewMouseDown += DragFromBall_PreviewMouseDown;
            DragFromBall.PreviewMouseMove += DragFromBall_PreviewMouseMove;
            DragFromBall.PreviewMouseUp += DragFromBall_PreviewMouseUp;
        }
        #region Handle button actions

        // description: handles button clicks from autoform buildin functionalities.
        // this method calls corresponding button actions based on the button Identity from the columns list in the viewmodel.
        private void AutoFormButtonActions(Eco.ObjectRepresentation.IObject theobject, OnViewModelActionExecuteEventArgs e, ViewModel.Runtime.ViewModelXmlSimplifiedBasedOnType cre, DefaultEcoSpace es)
        {
            // The identity suffix picks the behaviour. Delete, AddNew and Unlink are swallowed
            // here. Unknown suffixes fall to the final else and are treated as multilink tabs.
            if (e.ViewModelColumn.Identity.EndsWith("_Delete"))
            {
                // do nothing
                // do not let global event handler remove selectedobject from ecospace (since it possibly contains the default empty object)
            }
            else if (e.ViewModelColumn.Identity.EndsWith("_AddNew"))
            {
                // do nothing
                // do not let global event handler add selectedobject to ecospace (since we are not operating on a stored object)
            }
            else if (e.ViewModelColumn.Identity.EndsWith("_Unlink"))
            {
                // do nothing
                // do not let global event handler remove selectedobject from ecospace (since it possibly contains the default empty object)
            }
            else if (e.ViewModelColumn.Identity.EndsWith("_Open"))
            {
                // Evaluates the column's OCL expression on the current root object. Only a single
                // IObject result opens a form; other results are ignored.
                var obj = EcoServiceHelper.GetOclService(_theobject.ServiceProvider).Evaluate(_theobject, e.ViewModelColumn.Expression) as IObject;
                if (obj != null)
                    AutoFormWPF.FactoryShow(obj);
            }
            else if (e.ViewModelColumn.Identity.EndsWith("_Seek"))
            {
                // Resolves which model feature the column expression names. Only association ends
                // lead to picking; other features do nothing.
                IFeature feature = EcoServiceHelper.GetOclService(_theobject.ServiceProvider).ExpressionFeatureInfo(e.ViewModelColumn.Expression, _theobject.UmlClass, false);
                if (feature is IAssociationEnd)
                {
                    // Blocks in a modal seeker for the class at the far end of the association.
                    var thepickedList = FactoryShowSeeker_ModalReturnPicked(_theobject.ServiceProvider, (feature as IAssociationEnd).Class_);
                    if (thepickedList != null)
                    {
                        var thevars = EcoServiceHelper.GetVariableFactoryService(_theobject.ServiceProvider).CreateVariableList("vPickedList",thepickedList);
                        // Single ends get the first picked object, e.g. expression Owner becomes
                        // "Owner:=vPickedList->first". Multi ends get every picked object, e.g.
                        // Items becomes "vPickedList->foreach(x|Items.Add(x))".
                        if ((feature as IAssociationEnd).Multiplicity.IsSingle)
                        {
                            EcoServiceHelper.GetActionLanguageService(_theobject.ServiceProvider).Execute(_theobject, e.ViewModelColumn.Expression + ":=vPickedList->first", thevars);
                        }
                        else
                        {
                            EcoServiceHelper.GetActionLanguageService(_theobject.ServiceProvider).Execute(_theobject, "vPickedList->foreach(x|" + e.ViewModelColumn.Expression + ".Add(x))", thevars);
                        }
                    }
                }
            }
            else if (e.ViewModelColumn.Identity.EndsWith("_StateButtons"))
            {
                // The states tab is created once, on the first state-button press, and is reused
                // after that.
                if (_tabForStates == null)
                {
                    _tabForStates = new TabItem { Header = e.ViewModelColumn.Name };
                    TheTabControl.Items.Add(_tabForStates);
                    var control = new ViewModelWPFUserControl
                    {
                        Margin = new Thickness(10)

                    };
                    _tabForStates.Content = control;
                    control.LabelOnTop = true;
                    // A separate state view model is generated for the class and rooted at the
                    // same object.
                    control.ViewModelName = cre.CreateAndReturnNameForStates(theobject.UmlClass, es, "");
                    control.SetEcoSpace(es);
                    control.RootObject = theobject;
                }
                TheTabControl.SelectedItem = _tabForStates;
            }
            else
            {
                // First press on a multilink column builds a tab holding a view model generated
                // for that link. Later presses only select the existing tab.
                if (!_multilinktabs.ContainsKey(e.ViewModelColumn.Name))
                {
                    TabItem newTab = new TabItem() { Header = e.ViewModelColumn.Name };
                    _multilinktabs.Add(e.ViewModelColumn.Name, newTab);
                    TheTabControl.Items.Add(newTab);
                    var control = new ViewModelWPFUserControl
                    {
                        Margin = new Thickness(10)

                    };
                    newTab.Content = control;
                    control.LabelOnTop = true;
                    control.ViewModelName = cre.CreateAndReturnNameForMultiLink(theobject.UmlClass, es, e.ViewModelColumn.Name, "");
                    control.SetEcoSpace(es);
                    control.RootObject = theobject;
                    // Nested controls send their actions back through this same method, rooted at
                    // the form's object, so tabs can open further tabs.
                    control.ViewModel.OnViewModelActionExecute += delegate (object s, OnViewModelActionExecuteEventArgs e2)
                    {
                        AutoFormButtonActions(theobject, e2, cre, es);
                    };
                }
                TheTabControl.SelectedItem = _multilinktabs[e.ViewModelColumn.Name];
            }
        }
        #endregion
        #region Init EventHandling

        // description: subscribes to the default spaces IsActive property and call close procedure if space closes
        private void InitDeactivateSubscription(IEcoServiceProvider sp)
        {
            // The subscription watches the Active flag of the service provider's eco space. When
            // Active turns false, it cancels itself and closes the window on the main thread. Each
            // call replaces the previous subscriber field.
            var es = EcoServiceHelper.GetEcoSpaceService(sp) as DefaultEcoSpace;
            _EventSubscriberDeactivate = new EventSubscriber();
            _EventSubscriberDeactivate.Receive += delegate
            {
                if (!es.Active)
                {
                    _EventSubscriberDeactivate.CancelAllSubscriptions();
                    EcoServiceHelper.GetAsyncSupportService(es).DispatchTaskToMainThread((() => Close()));
                }
            };

            es.SubscribeToActive(_EventSubscriberDeactivate.AsISubscriber);
        }

        #endregion


        #endregion

        #region Color utilities

        // description: finds the color from a class and returns a color based on the tagged value
        public static Color GetColorBasedOnType(IClass iclass)
        {
            // Empty means no tagged value, which keeps the default colour below.
            string colorvalue = "";
            // The default colour has alpha 100, so it is partly transparent. A tagged colour uses
            // FromRgb and is fully opaque.
            var color = Color.FromArgb(100, 230, 21, 0); // create default color

            if (iclass != null) // color - next get forms tinting color from tagged values
            {
                // The class's "Eco.DefaultColor" tagged value, read as a decimal integer holding
                // 0xRRGGBB. A null class keeps the default colour.
                colorvalue = iclass.TaggedValues.ValueForTag("Eco.DefaultColor", "");
            }

            if (!string.IsNullOrEmpty(colorvalue)) // if external color was set, use it for the form
            {
                // int.Parse throws for text that is not an integer.
                int colori = int.Parse(colorvalue);
                // Splits out the bytes by masking and dividing. For example, 1193046 (0x123456)
                // gives red 0x12=18, green 0x34=52 and blue 0x56=86.
                color = Color.FromRgb((byte)((colori & 0xFF0000) / (0x100 * 0x100)), (byte)((colori & 0xFF00) / (0x100)), (byte)(colori & 0xFF));
            }

            return color;
        }

        #endregion
        #region DragNDrop for linking objects

        // description: responsible for linking objects, by moving an external ID (context dependent string that identifies an object within the running EcoSpace). 
        private void DragFromBall_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the mouse without moving cancels the pending drag.
            _draggballMouseDown = false;
        }

        private void DragFromBall_PreviewMouseMove(object sender, MouseEventArgs e)
        {

            // A move only starts a drag after a press on the ball. DoDragDrop blocks until the
            // drop completes, and the flag is then cleared so one press starts one drag.
            if (_draggballMouseDown)
            {
                // The dragged data is a list holding an external id reference to the root object,
                // and the only effect offered is Link.
                var externalrefs = new ObjectRepresentation.ExternalIdRefList();
                externalrefs.Add(new ObjectRepresentation.ExternalIdRef(_theobject));
                var effect = DragDrop.DoDragDrop(DragFromBall, externalrefs, DragDropEffects.Link);
                _draggballMouseDown = false;
            }
        }

        private void DragFromBall_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _draggballMouseDown = true;
        }
        #endregion

        #region Button click events

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Cancel: a false DialogResult makes the modal seeker return null.
            this.DialogResult = false;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // OK: a true DialogResult makes FactoryShowSeeker_ModalReturnPicked return the
            // selected objects.
            this.DialogResult = true;
        }

        // description: opens the seeker for the class of the root object.
        private void Button_Click_OpenUpSeekerForClass(object sender, RoutedEventArgs e)
        {
            // Opens, or brings forward, the registered non-modal seeker for the root object's
            // class in its eco space.
            FactoryShowSeeker(this._theobject.ServiceProvider.GetEcoService<IEcoSpaceService>(), this._theobject.UmlClass);

        }
        #endregion

        #region Disposer

        /// <summary>
        /// used to dispose the AutoForm
        /// </summary>
        public void Dispose()
        {
            // Repeat calls return at once, so closing through several factory paths cleans up only
            // once.
            if (_isDisposed) return;//This means dispose has already been called, and we only need to do our cleanup once.

            _isDisposed = true;

            // Disposes the view model control of every tab created by AutoFormButtonActions. Tabs
            // without a ViewModelWPFUserControl are skipped.
            foreach (var item in TheTabControl.Items)
            {
                var TheTabItem = item as TabItem;
                if (TheTabItem != null)
                {
                    if (TheTabItem.Content is ViewModelWPFUserControl)
                    {
                        (TheTabItem.Content as ViewModelWPFUserControl).Dispose();
                    }
                }
            }
            // The main view model control is disposed last.
            this.ViewModelUserControl.Dispose();
        }
        #endregion
    }
}
