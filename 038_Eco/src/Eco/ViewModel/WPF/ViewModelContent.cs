/*
 * Exposes a named view model to WPF binding by building the runtime view model lazily from its
 * name and ecospace type. The build step calls back into this object as IViewDataCreator to create
 * expression handles, add columns, set expressions and link master and detail classes. Changing
 * the name, Cursored or EcoSpaceType drops the built model so the next access rebuilds it. In
 * cursored mode each class gets its own handle, linked by currency managers; otherwise detail
 * classes become nestings of the root handle. Action columns become RoutedUICommands named
 * "Class.Action", which ExecuteActionCommand splits back to run the action.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Eco.ViewModel.WPF;
using Eco.ViewModel.Runtime;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Diagnostics;

namespace Eco.ViewModel.WPF {
  public class ViewModelContent: DependencyObject, Runtime.IViewDataCreator, INotifyPropertyChanged {
    public static DependencyProperty RootObjectProperty = DependencyProperty.Register("RootObject", typeof(IEcoObject), typeof(ViewModelContent), new PropertyMetadata(new PropertyChangedCallback(RootObjectChanged)));
    internal Runtime.ViewModel _ViewModel;    
    public Runtime.ViewModel ViewModel { get { EnsureViewModel(); return _ViewModel; } }
    /// <summary>
    /// Guards against reentry while the model is being built, since the build calls back into this
    /// object; a nested call returns with whatever _ViewModel holds then, and the finally block
    /// clears the flag even if the build throws.
    /// </summary>
    bool _alreadyInsideEnsureViewModel = false;
    void EnsureViewModel() {
      if (_alreadyInsideEnsureViewModel)
        return;
      _alreadyInsideEnsureViewModel = true;
      try {
        // A new name clears the exposed handles so Class never lists handles belonging to a
        // previous model.
        if (_ViewModelName != null && _ViewModelName != _ViewModelNameInitiated) {
          _ViewModelNameInitiated = _ViewModelName;
          _handles.Clear();
        }
        if (_ViewModel == null && _ViewModelName != null) {
          ViewModelRTCreator creator = ViewModelDefinitionsInApplication.ViewModelFromName(ViewModelName, EcoSpaceType);
          if(creator != null) {
            // Cleared again right before building, because CreateOwnedExpressionHandle adds names
            // with Dictionary.Add, which would throw on a name left from an earlier build.
            _handles.Clear();
            // This object is passed as the creator, so CreateHandle, AddViewModelColumn,
            // SetExpressionOnHandle and ConnectMasterDetail run during this call.
            _ViewModel = creator.Iterate(this, null, null, _EcoSpaceType, m_ecoSpace, OnViewModelCreatedAction, m_ecoSpace, false);
            InitActionCommands();
          }
        }
      } finally {
        _alreadyInsideEnsureViewModel = false;
      }
    }

    private void OnViewModelCreatedAction(Runtime.ViewModel vm) {
      _ViewModel = vm;
    }

    private Dictionary<string, RoutedUICommand> _commands = new Dictionary<string,RoutedUICommand>();
    public Dictionary<string, RoutedUICommand> ActionCommands {
      get {
        return _commands;
      }
    }
    /// <summary>
    /// Each action column becomes a command keyed by class and column runtime names; for example,
    /// class "Person" with action "Save" gives key "Person.Save" and the column's presentation
    /// string as its text.
    /// </summary>
    private void InitActionCommands() {
      if(_ViewModel != null) {
        _commands.Clear();
        foreach(ViewModelClass vmClass in _ViewModel.AllViewModelClasses.Values) {
          foreach(ViewModelColumn vmCol in vmClass.Columns) {
            if(vmCol.IsAction) {              
              string theNameOfTheRoutedUICommand = vmClass.RuntimeName + "." + vmCol.RuntimeName;
              RoutedUICommand action = new RoutedUICommand(vmCol.PresentationString, theNameOfTheRoutedUICommand, typeof(ViewModelContent));
              _commands.Add(theNameOfTheRoutedUICommand, action);
            }
          }
        }
      }
    }
    /// <summary>
    /// Only commands created by this instance are run; "Person.Save" is split into class "Person"
    /// and action "Save".
    /// </summary>
    public void ExecuteActionCommand(RoutedUICommand command) {
      if (ActionCommands.ContainsValue(command)) {
        string[] vmClassAndActionName = command.Name.Split('.');
        ExecuteAction(vmClassAndActionName[0], vmClassAndActionName[1]);
      }
    }

    public void ExecuteAction(string ViewModelClassName, string ActionName) {
      if (ViewModel != null) {
        ViewModel.ExecuteAction(ViewModelClassName, ActionName);
      }
    }

    private string _ViewModelName;
    private string _ViewModelNameInitiated;
    /// <summary>
    /// Each of these setters nulls the model only on a real change, which forces a rebuild on the
    /// next ViewModel or Class access.
    /// </summary>
    public string ViewModelName { get { return _ViewModelName; } set { if (_ViewModelName != value) { _ViewModelName = value; _ViewModel = null; } } }
    private bool _Cursored = true;
    [DefaultValue(true)]
    public bool Cursored { get { return _Cursored; } set { if (_Cursored != value) { _Cursored = value; _ViewModel = null; } } }
    private Type _EcoSpaceType;
    public Type EcoSpaceType { 
      // When an ecospace is set, its runtime type overrides any type assigned through the setter.
      get {
        if(EcoSpace != null)
          return EcoSpace.GetType();
        else
          return _EcoSpaceType;
      } 
      set { 
        if (_EcoSpaceType != value) { 
          _EcoSpaceType = value; 
          _ViewModel = null; 
        } 
      } 
    }

    EcoSpace m_ecoSpace;
    public EcoSpace EcoSpace { get { return m_ecoSpace; } }
    public void SetEcoSpace(EcoSpace ecoSpace) {
      // The ecospace is stored before ViewModel is read, so a build triggered by that read already
      // receives it.
      m_ecoSpace = ecoSpace;
      if(ViewModel != null) {
        _ViewModel.EcoSpace = m_ecoSpace;
      }
    }

    public IEcoObject RootObject { get { return (IEcoObject)GetValue(RootObjectProperty); } set { SetValue(RootObjectProperty, value); } }
    /// <summary>
    /// Needs SetEcoSpace first; otherwise the change is only traced. Failures are traced and
    /// swallowed, so the property still takes the new value.
    /// </summary>
    static void RootObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      if ((d as ViewModelContent).EcoSpace != null) {
        try {
          (d as ViewModelContent).ViewModel.SetElement(e.NewValue as IEcoObject);
          var collview = CollectionViewSource.GetDefaultView((d as ViewModelContent).ViewModel.RootViewModelClass.Handle.GetList()) as CollectionView;
          if (collview != null) {
            ((d as ViewModelContent).ViewModel.RootViewModelClass.Handle).EnsureBindingList();
            collview.MoveCurrentToFirst();
          }
        } catch (Exception exc) {
          Trace.WriteLine("ViewModelContent  " + exc.Message);
        }
      }
      else {
        Trace.WriteLine("ViewModelContent  must have an EcoSpace set");
      }
    }
    Dictionary<string, object> _handles = new Dictionary<string, object>();
    /// <summary>
    /// Maps class names to their handle lists for binding; reading it triggers the build.
    /// </summary>
    public Dictionary<string, object> Class { get { EnsureViewModel(); return _handles; } }
    public ExpressionHandle GetHandle(string className) {
      if (!ViewModel.SpawnedDataComponents.ContainsKey(className))
        throw new Exception("Cannot find an expressionhandle with name " + className);
      var handle = ViewModel.SpawnedDataComponents[className] as ExpressionHandle;
      return handle;
    }
    public CollectionView GetCollectionView(string className) {
      var handle = ViewModel.SpawnedDataComponents[className] as ExpressionHandle;
      handle.EnsureBindingList();
      return CollectionViewSource.GetDefaultView(handle) as CollectionView;
    }
    /// <summary>
    /// Each owned handle has only a self column and is registered twice: the handle under its name
    /// in the view model, and its list in _handles. A repeated name throws.
    /// </summary>
    ExpressionHandle CreateOwnedExpressionHandle(Runtime.ViewModel vm, string name) {
      var handle = new ExpressionHandle() { AddDefaultNestings = false, AddDefaultProperties = false, AddSelfColumn = true };
      vm.SpawnedDataComponents.Add(name, handle);
      _handles.Add(name, handle.GetList());
      return handle;
    }

    /// <summary>
    /// Builds one nested column for each column that has a detail association, naming the nesting
    /// after the detail class.
    /// </summary>
    List<OclColumn> GetListOfNestingColumns(ViewModelClass viewModelClass) {
      List<OclColumn> list = new List<OclColumn>();
      foreach (ViewModelColumn col in viewModelClass.Columns) {
        if (col.DetailAssociation != null) {
          list.Add(new OclColumn() { Name = col.RuntimeName, Expression = col.Expression, Nested = true, NestingName = col.DetailAssociation.RuntimeName });
        }
      }
      return list;
    }

    bool Runtime.IViewDataCreator.GetIsPreview() {
      return false;
    }
    /// <summary>
    /// Non-cursored: the first class, built while no root class exists yet, gets a real handle, and
    /// each later class becomes a nesting of the root handle and gets null. Cursored: every class
    /// gets its own handle.
    /// </summary>
    public RootedHandle CreateHandle(Runtime.ViewModel vm, string name) {
      if (Cursored == false) {
        if (vm.RootViewModelClass == null) {
          var h = CreateOwnedExpressionHandle(vm, name);
          return h;
        }
        var rootHandle = vm.RootViewModelClass.Handle as ExpressionHandle;
        rootHandle.Nestings.Add(new Nesting() { Name = name, AddDefaultNestings = false, AddDefaultProperties = false });
        return null;
      }
      else {
        return CreateOwnedExpressionHandle(vm, name);
      }
    }
    public void AddViewModelColumn(ViewModelClass vclass, ViewModelColumn vcol) {
      if (Cursored == false) {
        var oclcol = new OclColumn() { Name = vcol.RuntimeName, Expression = vcol.Expression };
        // Non-cursored columns of detail classes go into the nesting that CreateHandle added under
        // the class's runtime name.
        if (vclass == vclass.ViewModel.RootViewModelClass) {
          vclass.Handle.Columns.Add(oclcol);
        }
        else {
          var handle = vclass.ViewModel.RootViewModelClass.Handle as ExpressionHandle;
          (handle.Nestings[vclass.RuntimeName] as Nesting).Columns.Add(oclcol);
        }
      }
      else {
        var oclcol = new OclColumn() { Name = vcol.RuntimeName, Expression = vcol.Expression };
        vclass.Handle.Columns.Add(oclcol);
        // Cursored classes find their current element through Current.
        vclass.FunctionToFindCurrent = Current;
      }
    }
    void Runtime.IViewDataCreator.AddViewModelAction(ViewModelClass vclass, ViewModelColumn vcol) {
    }

    /// <summary>
    /// Returns null when not cursored. A class whose owning display class uses a WPF currency
    /// manager reads the element of its currency handle's root, or, when shown as a grid, the
    /// current element of the owner's currency manager.
    /// </summary>
    public IElement Current(ViewModelClass vc) {
      if (Cursored) {
        if ((vc.RootColumn != null) && (vc.RootColumn.OwningDisplayClass != null) 
            && (vc.RootColumn.OwningDisplayClass.CurrencyHandle is CurrencyManagerHandleWPF)) {
          if (!vc.DisplayAsGrid)
            return ((vc.CurrencyHandle as CurrencyManagerHandleWPF).RootHandle as IElementProvider).Element;

          //ECO-2248            
          return (vc.RootColumn.OwningDisplayClass.CurrencyHandle as CurrencyManagerHandleWPF).CurrentElement();
        }
        if (vc.Handle != null) {
          return vc.Handle.Element;
        }
      }
      return null;
    }
    public void SetExpressionOnHandle(string exp, ViewModelClass vclass) {
      // Non-cursored mode ignores the expression and only adds nested columns; when the owning
      // class is the root, its nesting columns also go on the root handle through SafeAdd.
      if (Cursored == false) {
        Nesting n = (vclass.ViewModel.RootViewModelClass.Handle as ExpressionHandle).Nestings[vclass.RuntimeName] as Nesting;
        var list = GetListOfNestingColumns(vclass);
        foreach (var col in list)
          n.Columns.Add(col);
        if (vclass.RootColumn.OwningDisplayClass.RootColumn == null) {
          vclass = vclass.RootColumn.OwningDisplayClass;
          list = GetListOfNestingColumns(vclass);
          foreach (var col in list) {
            SafeAdd((vclass.Handle as ExpressionHandle).Columns, col);
          }
        }
      }
      else {
        (vclass.Handle as ExpressionHandle).Expression = exp;
      }
    }
    /// <summary>
    /// Skips a column whose name already exists, compared with case-sensitive ordinal equality, so
    /// repeated calls for the same root do not duplicate columns.
    /// </summary>
    private void SafeAdd(ColumnCollection columnCollection, OclColumn oc) {
      foreach (AbstractColumn col in columnCollection)
        if (col.Name == oc.Name)
          return;
      columnCollection.Add(oc);
    }
    /// <summary>
    /// Does nothing unless cursored. The detail handle is rooted at the master's currency handle
    /// when one exists, otherwise at the master's own handle.
    /// </summary>
    public void ConnectMasterDetail(ViewModelClass vclassMaster, ViewModelClass vclassDetail) {
      if (Cursored) {
        if(vclassMaster.CurrencyHandle != null) {
          (vclassDetail.Handle as ExpressionHandle).RootHandle = vclassMaster.CurrencyHandle as ElementHandle;
        }
        else {
          (vclassDetail.Handle as ExpressionHandle).RootHandle = vclassMaster.Handle;
        }
        // The detail's currency manager is registered under master and detail column names, e.g.
        // "Order.Lines", and selects the first element on its own.
        var ch = new CurrencyManagerHandleWPF() { AutoSelectFirst = true };
        vclassMaster.ViewModel.SpawnedDataComponents.Add(vclassMaster.RuntimeName + "." + vclassDetail.RootColumn.RuntimeName, ch);
        ch.RootHandle = vclassDetail.Handle as ExpressionHandle;
        vclassDetail.FunctionToFindCurrent = Current;
        vclassDetail.CurrencyHandle = ch;
        // The current subscriber listens to both the currency manager and the detail handle, so
        // the detail's current element updates when either of them changes.
        ch.SubscribeToElement(vclassDetail.CurrentSubscriber);        
        (ch.RootHandle as ISubscribableElementProvider).SubscribeToElement(vclassDetail.CurrentSubscriber);
      }
    }
    public event PropertyChangedEventHandler PropertyChanged;
    void PropChange(string name) {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(name));
    }
  }
}
