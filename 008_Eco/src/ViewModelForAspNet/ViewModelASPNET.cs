/*
 * Hosts a runtime Eco ViewModel inside an ASP.NET CompositeDataBoundControl: it finds an
 * EcoSpaceManager by ID, builds the view model through ViewModelImplementorAspNet, and on each
 * data bind selects every view model class's rows through that class's EcoDataSource. State that
 * must survive postbacks is kept in ViewState: the root object's external id, the bound values as
 * "OldValues", and each grid's sort, page, selection and row-index-to-id map. On a later request
 * Apply compares control values with those old values, groups the changed ones per view model
 * class and sends them as Update calls to the matching data source, then optionally saves and
 * rebinds. The view model's OCL variables are copied into the _variables list and pushed into each
 * data source before every select and update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Web;
using Eco.UmlRt;
using System.Collections.Specialized;
using Eco.ObjectRepresentation;
using Eco.Handles;
using System.Web.UI.WebControls.WebParts;
using Eco.Services;
using Eco.ViewModel.Runtime;
using System.Web.UI.Design;
using System.Drawing.Design;

namespace ViewModelForAspNet
{
  /// <summary>
  /// OnInit creates the content table and view model on every request, while CreateChildControls
  /// does the real work only when data binding or in design mode.
  /// </summary>
  public class ViewModelASPNET :  CompositeDataBoundControl
  {
    /// <summary>
    /// Created once in OnInit with the ID "ContentTable" and added to Controls again in
    /// CreateChildControls.
    /// </summary>
    Table _viewModelContentTable;
    /// <summary>
    /// Each binding's FullName, of the form "ClassName.AttributeName", is its key in the remembered
    /// OldValues; Apply splits it at '.' to group changes per view model class.
    /// </summary>
    internal List<ViewModelBinding> ViewModelBindings = new List<ViewModelBinding>();
    /// <summary>
    /// Guards OnInit so the content table is created at most once per control instance.
    /// </summary>
    private bool _childsCreated = false;

    [Browsable(false)]
    public Table ContentTable { get { return _viewModelContentTable; } }

    public bool ReadOnly { get; set; }

    protected override void Render(System.Web.UI.HtmlTextWriter writer)
    {
      base.Render(writer);
    }


    [Browsable(false)]
    public string RootId
    {
      get
      {
        // Kept in ViewState so the root survives postbacks; both a missing and an empty entry read
        // as "".
        string s = ViewState["RootId"] as string;
        if (String.IsNullOrEmpty(s))
          return "";
        return s;
      }
      set
      {
        ViewState["RootId"] = value;
      }
    }

    public IEcoObject GetObject()
    {
      // The root class is passed so that GetObjectFromId can hand back a typed null reference of
      // that class when RootId resolves to nothing.
      IClassifier c = null;
      if (ViewModel != null && ViewModel.RootViewModelClass != null)
        c = ViewModel.RootViewModelClass.IClass;
      return GetObjectFromId(RootId, c);
    }

    /// <summary>
    /// Resolves an external id through IExternalIdService; when nothing is found and iclass is an
    /// IClass, it returns a typed null reference from IVariableFactoryService instead of plain
    /// null.
    /// </summary>
    public IEcoObject GetObjectFromId(string id, IClassifier iclass)
    {
      // The EcoSpaceManager getter throws outside design mode when the manager cannot be found, so
      // this null result is reachable only in design mode.
      if (EcoSpaceManager == null)
        return null;
      IEcoObject eo = null;
      if (String.IsNullOrEmpty(id))
        eo = null;
      else
        eo = EcoSpaceManager.EcoSpace.GetEcoService<IExternalIdService>().ObjectForId(id);
      if (eo == null && EcoSpaceManager.EcoSpace != null && iclass is IClass)
      {
        return EcoSpaceManager.EcoSpace.GetEcoService<IVariableFactoryService>().CreateTypedNullReference(iclass as IClass);
      }
      return eo;
    }

    public void SetObject(IEcoObject ieo)
    {
      if (ieo != null)
      {
        // ViewState is written only when the id actually differs; a null object clears RootId to
        // "".
        string id = ieo.GetEcoService<IExternalIdService>().IdForObject(ieo);
        if (RootId != id)
        {
          RootId = id;
        }
      }
      else
        RootId = "";
    }

    /// <summary>
    /// The EcoSpaceManager used by the ViewModel
    /// </summary>
    [TypeConverter(typeof(Eco.Web.UI.WebControls.EcoSpaceManagerIDConverter))]
    [IDReferenceProperty(typeof(Eco.Web.UI.WebControls.EcoSpaceManager))]
    public string EcoSpaceManagerID
    {
      get
      {
        object value = ViewState["EcoSpaceManagerID"];

        if (value != null)
          return (string)value;

        return String.Empty;
      }
      set
      {
        ViewState["EcoSpaceManagerID"] = value;
        // Dropping the cached manager makes the getter search again under the new ID.
        _ecoSpaceManager = null;
      }
    }

    Eco.Web.UI.WebControls.EcoSpaceManager _ecoSpaceManager;

    [Browsable(false)]
    public  Eco.Web.UI.WebControls.EcoSpaceManager EcoSpaceManager
    {
      get
      {
        // Looked up lazily and cached; a missing manager throws an HttpException at run time but
        // yields null in the designer.
        if (_ecoSpaceManager == null)
        {
          _ecoSpaceManager = FindEcoSpaceManager(EcoSpaceManagerID);
          if (_ecoSpaceManager == null && !this.DesignMode)
            throw new HttpException("Could not find EcoSpaceManagerID " + EcoSpaceManagerID);
        }

        return _ecoSpaceManager;
      }
    }

    /// <summary>
    /// Walks up the naming containers, starting with this control's own, calling FindControl in
    /// each until a match is found or the Page has been searched. Example: inside a UserControl it
    /// searches the UserControl first, then the Page. The result is null when the chain ends early
    /// or the match is not an EcoSpaceManager.
    /// </summary>
    Eco.Web.UI.WebControls.EcoSpaceManager FindEcoSpaceManager(string controlID)
    {
      Control parent = this;
      Control control = null;
      while (control == null && parent != this.Page)
      {
        parent = parent.NamingContainer;
        if (parent == null)
          return null;
        control = parent.FindControl(controlID);
      }
      return control as Eco.Web.UI.WebControls.EcoSpaceManager;
    }

    public string ViewModelName
    {
        get
        {
            object value = ViewState["ViewModelName"];
            if (value != null)
                return (string) value;

            return String.Empty;
        }
        set
        {
            // Only a real change clears the cached view model, so the next access to ViewModel
            // rebuilds it for the new name.
            if (value != (string) ViewState["ViewModelName"])
            {
                ViewState["ViewModelName"] = value;
                _viewModel = null;
            }
        }
    }

    Eco.ViewModel.Runtime.ViewModel _viewModel;

    [Browsable(false)]
    public Eco.ViewModel.Runtime.ViewModel ViewModel
    {
      get
      {
        EnsureViewModel();
        return _viewModel;
      }
    }

    /// <summary>
    /// In design mode the content is rebuilt on every access; at run time only while _viewModel is
    /// null. Both paths need a non-empty ViewModelName and a manager.
    /// </summary>
    void EnsureViewModel()
    {
      if (DesignMode)
      {
        if (!String.IsNullOrEmpty(ViewModelName) && EcoSpaceManager != null)
            CreateContent();
      }
      else
      {
        if (_viewModel == null && !String.IsNullOrEmpty(ViewModelName) && EcoSpaceManager != null)
          CreateContent();
      }
    }

    /// <summary>
    /// Design time resolves the definition from the manager's type name and the designer Site, run
    /// time from the manager's EcoSpaceType; either way PopulateUserControl fills this control and
    /// returns the view model.
    /// </summary>
    void CreateContent()
    {
      if (this.DesignMode)
      {
        string ecospacetype = "";
        if (EcoSpaceManager != null)
          ecospacetype = EcoSpaceManager.EcoSpaceTypeName;
        ViewModelRTCreator vmrtc = ViewModelDefinitionsInApplication.ViewModelInDesignTime(ViewModelName, ecospacetype, this.Site);
        if (vmrtc != null)
        {
          _viewModel = new ViewModelImplementorAspNet(vmrtc).PopulateUserControl(this, EcoSpaceManager);
        }
      }
      else
      {
        ViewModelRTCreator vmrtc = ViewModelDefinitionsInApplication.ViewModelFromName(ViewModelName, EcoSpaceManager.EcoSpaceType);
        if (vmrtc != null)
        {
            _viewModel = new ViewModelImplementorAspNet(vmrtc).PopulateUserControl(this, EcoSpaceManager);
        }
      }
      // Periodic actions of a newly built view model are shut down right after creation.
      if (_viewModel != null)
        _viewModel.ShutdownPeriodicActions();
    }

    /// <summary>
    /// Re-raises the view model's column UI events as this control's events, with this control as
    /// sender, so page code subscribes here rather than on the view model.
    /// </summary>
    internal void HookViewModelEvents(ViewModel vm)
    {
      vm.OnColumnUIApplyStyle += new EventHandler<OnColumnUIApplyStyleArgs>(vm_OnColumnUIApplyStyle);
      vm.OnColumnUIOverride += new EventHandler<OnColumnUIOverrideArgs>(vm_OnColumnUIOverride);
    }

    void vm_OnColumnUIOverride(object sender, OnColumnUIOverrideArgs e)
    {
      // Forwarded only when something is subscribed.
      if (OnColumnUIOverride != null)
        this.OnColumnUIOverride( this, e );      
    }

    void vm_OnColumnUIApplyStyle(object sender, OnColumnUIApplyStyleArgs e)
    {
      if (OnColumnUIApplyStyle != null)
        OnColumnUIApplyStyle( this, e );
    }

    /// <summary>
    /// Must attach to this to be able to set style in codebehind.
    /// </summary>
    public event EventHandler<OnColumnUIApplyStyleArgs> OnColumnUIApplyStyle;

    /// <summary>
    /// Must attach to this to override User Interface of value item columns in codebehind.
    /// </summary>
    public event EventHandler<OnColumnUIOverrideArgs> OnColumnUIOverride;

    /// <summary>
    /// Example: changed values {"Person.Name":"Ann","Person.Age":4,"Address.City":"Oslo"} become
    /// groups {"Person":{Name,Age},"Address":{City}}. Each group is sent as one Update with the
    /// data source's root id as key and the remembered values as old values. causesValidation is
    /// not read here.
    /// </summary>
    public void Apply(
        bool causesValidation,
        bool performSaveToDatabase,
        bool performDataBindAfterApply)
    {
      //1. find out which viewmodelbindings were updated
      OrderedDictionary oldvalues;
      OrderedDictionary newvalues;
      // Restores the OCL variables from ViewState as well as finding which bindings changed.
      RestoreOldValues(out oldvalues, out newvalues);

      //2. prepare the newvalues to be split by viewmodelclass and attribute name
      OrderedDictionary restructurednew = new OrderedDictionary();
      // A new group starts whenever the class part changes, so entries of one class must be
      // adjacent in ViewModelBindings order; a class that reappears later would be added twice and
      // OrderedDictionary.Add throws on the duplicate key.
      string currentkey = "";
      foreach (DictionaryEntry newkeyvaluepair in newvalues)
      {
        string[] keyparts = ((string)newkeyvaluepair.Key).Split('.');
        if (keyparts[0] != currentkey)
        {
          currentkey = keyparts[0];
          restructurednew.Add(keyparts[0], new OrderedDictionary());
        }
        (restructurednew[currentkey] as OrderedDictionary).Add(keyparts[1], newkeyvaluepair.Value);
      }

      //3. foreach viewmodelclasss 
      foreach (DictionaryEntry dbkeyvaluepair in restructurednew)
      {
        //4. Find the EDS
        string vmclassname = (string)dbkeyvaluepair.Key;
        // Each view model class's data source is found in SpawnedDataComponents under
        // "EcoDataSource_" plus the class name.
        var eds = ViewModel.SpawnedDataComponents["EcoDataSource_" + vmclassname] as Eco.Web.UI.WebControls.EcoDataSource;

        //5. Construct oldkeys and set up the EDS.
        OrderedDictionary edsoldkeys = new OrderedDictionary();
        // The only key is the root external id that the data source was last selected with.
        edsoldkeys.Add("ExternalId", eds.RootExternalId);

        OrderedDictionary edsoldvalues = new OrderedDictionary();
        OrderedDictionary attributesAndNewValues = dbkeyvaluepair.Value as OrderedDictionary;

        foreach (string attributename in attributesAndNewValues.Keys)
        {
          // Old values are taken from the remembered OldValues under the same full name, and only
          // for attributes that changed.
          object found = oldvalues[vmclassname + "." + attributename];
          edsoldvalues.Add(attributename, found);
        }

        //6. Pass the viewmodel variables to the EDS
        SetViewModelVarsInEDS(eds);

        //7. Call Update
        ((IDataSource)eds).GetView("").Update(edsoldkeys, attributesAndNewValues, edsoldvalues, updatecallback);
      }

      //8. Update database if specified by user (as in EcoSpaceManager).
      if (performSaveToDatabase)
        UpdateDatabase();
      // After a rebind the new values are snapshotted again by CreateChildControls, so the next
      // postback compares against them.
      if (performDataBindAfterApply)
        this.DataBind();
    }

    /// <summary>
    /// Despite its name, this builds newvalues by comparing each editable binding's current control
    /// value with its remembered value, and it puts the remembered OCL variable values back into
    /// _variables. Action, DoNotFetchData and static columns are skipped, and a binding with no
    /// remembered value never counts as changed.
    /// </summary>
    void RestoreOldValues(out OrderedDictionary oldvalues, out OrderedDictionary newvalues)
    {
      oldvalues = GetOldValues();
      newvalues = new OrderedDictionary();
      foreach (var vmb in ViewModelBindings)
      {
        if (vmb.ViewModelColumn.IsAction)
        { }
        else
        {
          if (vmb.ViewModelColumn.SpawnedArtifacts.ContainsKey("DoNotFetchData"))
          {
            //Skipping databind of this since not data exist in DB!
            continue;
          }

          if (vmb.ViewModelColumn.IsStatic)
            continue; //not meant to be changed by the user!
          object currentvalue = vmb.ValueFromControlToDS();
          if (oldvalues.Contains(vmb.FullName))
          {
            object oldvalue = oldvalues[vmb.FullName];
            {
              // The "$null$" marker text is compared as null, but the raw control value is what
              // gets stored. Example: old null and control "$null$" gives no change; old "Bob" and
              // control "Ann" adds "Person.Name" → "Ann".
              if (!Object.Equals(CheckTextNullToNull(currentvalue), oldvalue))
              {
                newvalues.Add(vmb.FullName, currentvalue);
              }
            }
          }
        }
      }

      // _variables is rebuilt from the root view model class before the remembered values are
      // written into it.
      EnsureVariables(ViewModel.RootViewModelClass);
      foreach (IExternalVariable var in (IExternalVariableList)_variables)
      {
        var oldvalue = oldvalues[var.Name];
        // Object variables were stored as "ID&" followed by the external id; Substring(3) strips
        // that prefix, and an id that no longer resolves sets the variable to null.
        if (oldvalue is string && ((string)oldvalue).StartsWith("ID&"))
        {
          var eo = GetObject().GetEcoService<IExternalIdService>().ObjectForId(((string)oldvalue).Substring(3));
          if (eo != null)
            var.Element.AsObject = eo.AsIObject();
          else
            var.Element.AsObject = null;
        }
        else if (oldvalue is List<string> && var.Element is IObjectList)
        {
          (var.Element as IObjectList).Clear();
          // List variables were stored as a list of prefixed ids; the list is cleared and
          // refilled, and ids that no longer resolve are dropped.
          foreach (var id in oldvalue as List<string>)
          {
            var eo = GetObject().GetEcoService<IExternalIdService>().ObjectForId(id.Substring(3));
            if (eo != null)
              (var.Element as IObjectList).Add(eo.AsIObject() as IEcoObject);
          }
        }
        else if (!var.Element.ReadOnly) // a constant of the view model (selfVM) keeps its value
          var.Element.AsObject = oldvalue;
      }
    }

    /// <summary>
    /// Turns the "$null$" marker text into null and passes every other value through unchanged.
    /// </summary>
    private object CheckTextNullToNull(object valuecurrentlyincontrol)
    {
      if (valuecurrentlyincontrol is string)
      {
        if ((string)valuecurrentlyincontrol == "$null$")
          return null;
      }
      return valuecurrentlyincontrol;
    }

    public void UpdateDatabase()
    {
      // Saves only when the dirty list service reports dirty objects.
      if (EcoSpaceManager.EcoSpace.GetEcoService<IDirtyListService>().HasDirtyObjects())
        EcoSpaceManager.UpdateDatabase();
    }

    /// <summary>
    /// Under the DataSourceViewOperationCallback contract a true result marks an exception as
    /// handled, so returning ex == null lets any update exception propagate.
    /// </summary>
    protected bool updatecallback(int affectedRecords, Exception ex)
    {
      return ex == null;
    }

    #region Webcontrol lifecycle and view creation

    /// <summary>
    /// At Init, ViewState has not been loaded yet, so ViewModelName and EcoSpaceManagerID here come
    /// from markup or from code that set them earlier.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);

      if (!_childsCreated)
      {
        _viewModelContentTable = new Table();
        _viewModelContentTable.ID = "ContentTable";
        Controls.Add(_viewModelContentTable);
        _childsCreated = true;
      }

      EnsureViewModel();
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
    }

    /// <summary>
    /// Rows fetched per view model class, filled by HandleSelect and read by
    /// GetElementForNonGridElementDisplay, GetDataForRootViewModelClass and each binding's
    /// UpdateControl.
    /// </summary>
    private Dictionary<ViewModelClass, IEnumerable> _data = new Dictionary<ViewModelClass, IEnumerable>();
    /// <summary>
    /// A postback without binding returns 0 and builds nothing, and design mode only adds the
    /// table. A real bind selects the root class, then every other non-seeker class, sets each
    /// class's current OCL variable, updates the bound controls and snapshots the values for the
    /// next Apply.
    /// </summary>
    protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
    {
        if (!dataBinding && !DesignMode)
        return 0;

        // CompositeDataBoundControl clears Controls before a data bind, so the table from OnInit
        // is added again here.
        Controls.Add(ContentTable);

        if (DesignMode)
          return 1;
        if (dataBinding && ViewModel != null && ViewModel.RootHandle != null && ViewModel.RootViewModelClass != null)
        {
          // The root handle may receive a typed null reference when RootId resolves to nothing.
          ViewModel.RootHandle.SetElement(GetObject());
          //3. Fetch data and connect EDS - foreach viewmodelclass
          //4. Find external_ids
          HandleSelect(ViewModel.RootViewModelClass, true);
          // A nested class's select reads its owner's rows from _data, so the owner must already
          // have been selected in this loop or an earlier bind; otherwise the dictionary lookup
          // throws.
          foreach (ViewModelClass vmc in ViewModel.AllViewModelClasses.Values)
          {
            //Avoid always override currentvars of root...
            if (vmc != ViewModel.RootViewModelClass && !vmc.UsedForSeekerColumns)
              HandleSelect(vmc, false);
          }
          foreach (ViewModelClass vmc in ViewModel.AllViewModelClasses.Values)
          {
            if (!vmc.UsedForSeekerColumns)
            {
              // Grids not used for pick lists take their current object from the ViewState
              // selection mapped through the saved row ids, or null without a valid selection;
              // every other class takes the first row of its own data.
              if (vmc.DisplayAsGrid && !vmc.RootColumn.ColumnUsedForPickList)
              {
                var gridt = vmc.RootColumn.SpawnedArtifacts["grid"] as GridView;
                var rowstored = GridRowIdentities(gridt);
                int selectedrow = GetSelectedIndexOnGridView(gridt);
                int pageindex = GetPageIndexOnGridView(gridt);
                // The page index saved by SetPageIndexOnGridView is restored before binding.
                gridt.PageIndex = pageindex;
                // The selection counts only if it falls within the grid's rows and has an id saved
                // in the previous render's row identity map.
                if (selectedrow >= 0 && selectedrow < gridt.Rows.Count && rowstored != null && rowstored.ContainsKey(selectedrow))
                {
                  IElement ie = GetObjectFromId(rowstored[selectedrow], vmc.IClass).AsIObject();
                  vmc.ViewModel.SetOclVariableValueFromName(vmc.NameOfCurrentVariable_Runtime(), ie);
                }
                else
                {
                  vmc.ViewModel.SetOclVariableValueFromName(vmc.NameOfCurrentVariable_Runtime(), null);
                }
              }
              else
              {
                //no grid
                Eco.Web.UI.WebControls.EcoDataSource eds = ViewModelImplementorAspNet.GetEDSFromViewModelClass(vmc);
                var t = GetElementForNonGridElementDisplay(vmc);
                vmc.ViewModel.SetOclVariableValueFromName(vmc.NameOfCurrentVariable_Runtime(), t);
              }
            }
          }

          //5. Bind up the data to the Controls
          RenderedTuple currentitem = GetDataForRootViewModelClass();
          foreach (ViewModelBinding vmb in ViewModelBindings)
          {
            // Each binding fills its control from the per-class rows and from the root class's
            // first row.
            vmb.UpdateControl(this, this._data, currentitem);
          }

          // Snapshot for the comparison in the next postback's Apply.
          RememberCurrentValuesAsOldValues();
        }
        return 1;
    }

    /// <summary>
    /// Stores each binding's LastKnownValue and each variable under its name. Objects are turned
    /// into external id strings: plain ids for bindings, "ID&amp;" plus id for variables, and lists
    /// of prefixed ids after EnsureIdsOnly. When GetObject returns null an empty dictionary is
    /// stored.
    /// </summary>
    protected void RememberCurrentValuesAsOldValues()
    {
      OrderedDictionary oldvalues = new OrderedDictionary();
      if (GetObject() != null)
      {
      IExternalIdService ees = GetObject().GetEcoService<IExternalIdService>();
      foreach (ViewModelBinding vmb in ViewModelBindings)
      {
        object oldvalue = vmb.LastKnownValue;
        if (oldvalue is IEcoObject)
          oldvalue = ees.IdForObject(oldvalue as IEcoObject);
        // Add throws on duplicates, so binding full names and variable names must all be distinct.
        oldvalues.Add(vmb.FullName, oldvalue);
      }
        if (_variables != null)
        {
          foreach (IExternalVariable var in (IExternalVariableList)_variables)
          {
            object v = null;
            if (var.Element is IEcoObject)
              v = "ID&" + ees.IdForObject(var.Element as IEcoObject);
            else if (var.Element is IObjectList)
            {
              (var.Element as IObjectList).EnsureIdsOnly();
              List<string> l = new List<string>();
              foreach (IEcoObject eo in (IObjectList)var.Element)
              {
                l.Add("ID&" + ees.IdForObject(eo));
              }
              v = l;
            }
            else if (var.Element != null)
              v = var.Element.AsObject;
            oldvalues.Add(var.Name, v);
          }
        }
      }
      ViewState["OldValues"] = oldvalues;
    }

    /// <summary>
    /// On the first request nothing is stored, and an empty dictionary makes every binding look
    /// unchanged.
    /// </summary>
    protected OrderedDictionary GetOldValues()
    {
      OrderedDictionary od = (OrderedDictionary)ViewState["OldValues"];
      if (od == null)
        od = new OrderedDictionary();
      return od;
    }

    /// <summary>
    /// Returns the first row of the root class, or null when there are no rows. The root must
    /// already have been selected, since the dictionary indexer throws for a missing class.
    /// </summary>
    public RenderedTuple GetDataForRootViewModelClass()
    {
      if (_data != null && ViewModel != null)
      {
        IEnumerable rows = _data[ViewModel.RootViewModelClass];
        foreach (RenderedTuple tuple in rows)
        {
          return tuple;
        }
      }
      return null;
    }

    /// <summary>
    /// The root class is selected with the root object's id, or "$null$" when there is none. A
    /// nested class is selected with its owner's current row: the selected grid row's saved id or
    /// the owner's first row. The result is whatever OnDataRetrieved left in _retrievedDataMailBox
    /// by the time Select returns.
    /// </summary>
    private void HandleSelect(ViewModelClass vmc, bool isroot)
    {
      string sortexpression = "";
      Eco.Web.UI.WebControls.EcoDataSource eds = ViewModelImplementorAspNet.GetEDSFromViewModelClass(vmc);
      if (isroot)
      {
        eds.RootExternalIdClass = vmc.IClass as IClass;
        IEcoObject root = GetObject();
        if (root != null)
          eds.RootExternalId = root.GetEcoService<IExternalIdService>().IdForObject(root);
        else
          eds.RootExternalId = "$null$";
        // Variables are rebuilt on each root select, before SetViewModelVarsInEDS pushes them
        // below.
        EnsureVariables(vmc);
      }
      else if (vmc.RootColumn != null)
      {
        ViewModelClass owner = vmc.RootColumn.OwningDisplayClass;
        eds.RootExternalIdClass = owner.IClass as IClass;
        if (owner.DisplayAsGrid)
        {
          var grid = owner.RootColumn.SpawnedArtifacts["grid"] as GridView;
          // The sort remembered for the owner's grid is used for this nested class's select.
          GetGridViewSortState(grid, out sortexpression);
          var rowstored = GridRowIdentities(grid);
          int selectedrow = GetSelectedIndexOnGridView(grid);
          if (selectedrow >= 0 && selectedrow < grid.Rows.Count && rowstored != null && rowstored.ContainsKey(selectedrow))
            eds.RootExternalId = rowstored[selectedrow];
          else
            eds.RootExternalId = "$null$";
        }
        else
        {
          IElement element = GetElementForNonGridElementDisplay(owner);
          if (element != null)
            eds.RootExternalId = EcoSpaceManager.EcoSpace.GetEcoService<IExternalIdService>().IdForObject(element as IObject);
          else
            eds.RootExternalId = "$null$";
        }
      }

      // Re-attached only when the data source has no parent, for example after the base class
      // cleared Controls.
      if (eds.Parent == null)
        Controls.Add(eds);
      eds.EcoSpaceManagerID = EcoSpaceManagerID;
      // Reset so that a previous class's result is not stored for this one.
      _retrievedDataMailBox = null;
      SetViewModelVarsInEDS(eds);
      // An empty root still yields a null row, so root bindings have something to bind to.
      if (eds.RootExternalId == "$null$" && isroot)
        eds.NullRowMode = NullRowMode.NullRowIfEmpty;
      // A nested class without an owner row skips the select and gets an empty list.
      if (eds.RootExternalId == "$null$" && !isroot)
        _retrievedDataMailBox = new List<IEcoObject>();
      else
        ((IDataSource)eds).GetView("").Select(new DataSourceSelectArguments() { SortExpression = sortexpression }, OnDataRetrieved);

      if (_data.ContainsKey(vmc))
        _data[vmc] = _retrievedDataMailBox;
      else
        _data.Add(vmc, _retrievedDataMailBox);
    }

    /// <summary>
    /// Returns the first row's element, or null for no rows; the class must already be in _data.
    /// </summary>
    private IElement GetElementForNonGridElementDisplay(ViewModelClass viewModelClass)
    {
      foreach (ICustomTypeDescriptor row in _data[viewModelClass])
      {
        return (row as IElementProvider).Element;
      }
      return null;
    }
    #endregion

    /// <summary>
    /// Raised before the control applies, saves and rebinds its data internally
    /// </summary>
    public event EventHandler<OnBeforeInternalDataBindArgs> OnBeforeInternalDataBind;

    /// <summary>
    /// Toggles whether the current values are applied before an internal data bind
    /// </summary>
    public bool AutoApplyBeforeInternalDataBind
    {
      get { return _autoApplyBeforeInternalDataBind; }
      set { _autoApplyBeforeInternalDataBind = value; }
    }
    private bool _autoApplyBeforeInternalDataBind=true;

    /// <summary>
    /// Runs for deletes and combobox postbacks. Defaults are apply as configured, save and rebind,
    /// and a handler may change them or cancel. Because saving defaults to true, a delete is
    /// written to the database unless a handler turns it off.
    /// </summary>
    internal void ViewModelDataBindNeeded()
    {
      OnBeforeInternalDataBindArgs pdba = new OnBeforeInternalDataBindArgs();
      pdba.PerformValidation = false;
      pdba.PerformApply = AutoApplyBeforeInternalDataBind;
      pdba.PerformDataBind = true;
      pdba.PerformSaveToDatabase = true;
      if (OnBeforeInternalDataBind != null)
      {
        OnBeforeInternalDataBind(this, pdba);
      }
      if (pdba.CancelOperation)
        return;
      if(pdba.PerformApply)
      Apply(pdba.PerformValidation, pdba.PerformSaveToDatabase, pdba.PerformDataBind);
      else
      {
        if (pdba.PerformSaveToDatabase)
          UpdateDatabase();
        if (pdba.PerformDataBind)
          DataBind();
      }
    }


    /// <summary>
    /// Retrieves the Element located in the variable current for the rep.node 
    /// </summary>
    public IElement Current(ViewModelClass vc)
    {
      if (DesignMode)
        return null;
      // A nested class returns the object for the root external id of its owner class's data
      // source, and any exception yields null; a top-level class returns the root object.
      if (vc.RootColumn != null)
      {
        try
        {
          var eds = ViewModelImplementorAspNet.GetEDSFromViewModelClass(vc.RootColumn.OwningDisplayClass);
          if (eds != null && eds.EcoSpaceManager != null && eds.EcoSpaceManager.EcoSpace != null) 
            return eds.EcoSpaceManager.EcoSpace.GetEcoService<IExternalIdService>().ObjectForId(eds.RootExternalId);
          return null;
        }
        catch
        {
          return null;
        }
      }
      else
      {
        IEcoObject ieo = GetObject();
        if (ieo != null)
          return ieo.AsIObject();
        else
          return null;
      }
    }

    #region Grid Editing
    /// <summary>
    /// Tells the grid to show the delete button for each row in the 1'st column for all grids
    /// </summary>
    public bool GridsHasDeleteButton
    {
        get { return _gridsHasDeleteButton; }
        set { _gridsHasDeleteButton = value; }
    }
    private bool _gridsHasDeleteButton = true;

    /// <summary>
    /// Tells the grid to show the edit button for all grids
    /// </summary>
    public bool GridsHasEditButton
    {
        get { return _gridsHasEditButton; }
        set { _gridsHasEditButton = value; }
    }
    private bool _gridsHasEditButton = true;

    /// <summary>
    /// Tells the grid to show the 'SelectButton', used for picking from lists for all grids
    /// </summary>
    public bool GridsHasSelectButton
    {
        get { return _gridsHasSelectButton; }
        set { _gridsHasSelectButton = value; }
    }
    private bool _gridsHasSelectButton = true;

    /// <summary>
    /// Indicates whether no lines, horizontal lines, vertical lines, or both horizontal and vertical lines are displayed in a GridView control.
    /// </summary>
    public GridLines GridsGridLines { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether paging is enabled in a GridView control.
    /// </summary>
    public bool GridsAllowPaging { get; set; }

    /// <summary>
    /// Gets or sets the cascading Style Sheet (CSS) class rendered by the Web server control on the client.
    /// </summary>
    public string GridsCssClass { get; set; }

    /// <summary>
    /// Gets or sets the cascading Style Sheet (CSS) class rendered by the Web server control on the client.
    /// </summary>
    public string GridsPagerStyleCssClass { get; set; }

    /// <summary>
    /// Gets or sets the cascading Style Sheet (CSS) class rendered by the Web server control on the client.
    /// </summary>
    public string GridsAlternatingRowStyleCssClass { get; set; }

    /// <summary>
    /// Gets or sets the cascading Style Sheet (CSS) class rendered by the Web server control on the client.
    /// </summary>
    public string GridsSelectedRowStyleCssClass { get; set; }

    /// <summary>
    /// State is keyed by grid ID plus a suffix, so grid IDs must be unique within this control.
    /// </summary>
    internal void RememberGridViewSortState(GridView gridView)
    {
      this.ViewState[gridView.ID + "_sortexpression"] = gridView.SortExpression;
      this.ViewState[gridView.ID + "_sortdirection"] = gridView.SortDirection;
    }

    internal void RestoreGridViewSortState(GridView gridView)
    {
      // A stored expression implies a stored direction, which is cast without a check.
      if(this.ViewState[gridView.ID + "_sortexpression"]!=null)
        gridView.Sort((string)this.ViewState[gridView.ID + "_sortexpression"],
           (SortDirection) this.ViewState[gridView.ID + "_sortdirection"]);
    }

    /// <summary>
    /// Example: "Name" with Ascending gives "Name asc", and Descending gives "Name desc"; if either
    /// part is missing the result is "".
    /// </summary>
    public void GetGridViewSortState(GridView gridView,out string SortExpression)
    {
      object expression = this.ViewState[gridView.ID + "_sortexpression"];
      object direction = this.ViewState[gridView.ID + "_sortdirection"];

      if (expression != null && direction!=null)
      {
        SortExpression = expression as string;
        if((SortDirection) direction == SortDirection.Ascending)
          SortExpression = SortExpression + " asc";
        else
          SortExpression = SortExpression + " desc";
        return;
      }
      else
      {
        SortExpression="";
        return;
      }
    }

    /// <summary>
    /// Row id map built in three calls per render: Prepare creates it, Save adds one entry per row,
    /// Finalize puts it into ViewState. Save before Prepare fails on the null dictionary.
    /// </summary>
    Dictionary<int, String> _tempGridViewRowIdStore;
    internal void PrepareSavingOfGridRowIdenties(GridView gridView)
    {
      _tempGridViewRowIdStore = new Dictionary<int, string>();
    }

    internal void SaveGridRowIdenty(GridView gridView, GridViewRow gridViewRow)
    {
      // DataItem must be an IElementProvider. Rows whose element is not an IEcoObject get no
      // entry, which is why readers check ContainsKey.
      object d=(gridViewRow.DataItem as IElementProvider).Element as IEcoObject;
      if (d != null)
      {
        int rowindex = gridViewRow.RowIndex;
        string id = (d as IEcoObject).GetEcoService<IExternalIdService>().IdForObject((d as IEcoObject));
        // A second save for the same row index in one pass throws on the duplicate key.
        _tempGridViewRowIdStore.Add(rowindex, id);
      }
    }
    internal void FinalizeSaveOfGridRowIdentities(GridView gridView)
    {
      this.ViewState[gridView.ID + "_identities"] = _tempGridViewRowIdStore;
    }

    /// <summary>
    /// Returns null when no map was saved for this grid.
    /// </summary>
    public Dictionary<int, string> GridRowIdentities(GridView gridView)
    {
      var o = this.ViewState[gridView.ID + "_identities"];
      if (o != null)
        return o as Dictionary<int, string>;
      return null;
    }

    /// <summary>
    /// The index is a row index from the previous render, resolved through the saved row id map;
    /// only existing, deletable objects are deleted, followed by an internal data bind.
    /// </summary>
    internal void DeleteRow(GridView gridView, int index)
    {
      var dict = GridRowIdentities(gridView);
      if (dict != null && dict.ContainsKey(index))
      {
        string id = dict[index];
        IObject item = EcoSpaceManager.EcoSpace.GetEcoService<IExternalIdService>().ObjectForId(id);
        if (item != null && item.IsDeletable)
        {
          item.Delete();
          ViewModelDataBindNeeded();
        }
      }
    }
    
    /// <summary>
    /// Filesystem or webresource.axd? defaults to pick.gif
    /// </summary>
    [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
    public string GridEditImageSelect { get; set; }
    /// <summary>
    /// Filesystem or webresource.axd? defaults to delete.gif
    /// </summary>
    [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
    public string GridEditImageDelete { get; set; }
    /// <summary>
    /// Filesystem or webresource.axd? defaults to edit.gif
    /// </summary>
    [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
    public string GridEditImageEdit { get; set; }
    /// <summary>
    /// Filesystem or webresource.axd? defaults to delete.gif
    /// </summary>
    [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
    public string GridEditImageCancel { get; set; }
    /// <summary>
    /// Filesystem or webresource.axd? defaults to pick.gif
    /// </summary>
    [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
    public string GridEditImageUpdate { get; set; }
    /// <summary>
    /// Button visibility comes from the Grids properties and the width from CommandoColumnWidth in
    /// pixels. An empty image URL falls back to an embedded web resource; Cancel reuses the delete
    /// image and Update the pick image.
    /// </summary>
    internal void UpdateCommandCol(CommandField commandcol)
    {
      commandcol.ShowEditButton = GridsHasEditButton;
      commandcol.ShowSelectButton = GridsHasSelectButton;
      commandcol.ShowDeleteButton = GridsHasDeleteButton;

      commandcol.ItemStyle.Width = new Unit(_commandoColumnWidth, UnitType.Pixel);
      commandcol.ItemStyle.Wrap = false;

      if (String.IsNullOrEmpty(GridEditImageSelect))
        commandcol.SelectImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), "Eco.Web.Resources.ViewModelForAspNet.pick.gif");
      else
        commandcol.SelectImageUrl = GridEditImageSelect;

      if (String.IsNullOrEmpty(GridEditImageDelete))
        commandcol.DeleteImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), "Eco.Web.Resources.ViewModelForAspNet.delete.gif");
      else
        commandcol.DeleteImageUrl = GridEditImageDelete;

      if (String.IsNullOrEmpty(GridEditImageEdit))
        commandcol.EditImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), "Eco.Web.Resources.ViewModelForAspNet.edit.gif");
      else
        commandcol.EditImageUrl = GridEditImageEdit;

      if (String.IsNullOrEmpty(GridEditImageCancel))
        commandcol.CancelImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), "Eco.Web.Resources.ViewModelForAspNet.delete.gif");
      else
        commandcol.CancelImageUrl = GridEditImageCancel;

      if (String.IsNullOrEmpty(GridEditImageUpdate))
        commandcol.UpdateImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), "Eco.Web.Resources.ViewModelForAspNet.pick.gif");
      else
        commandcol.UpdateImageUrl = GridEditImageUpdate; 


      commandcol.ButtonType = ButtonType.Image;

    }

    public bool PostbackOnComboboxChange
    {
        get { return _PostbackOnComboboxChange; }
        set { _PostbackOnComboboxChange = value; }
    }
    private bool _PostbackOnComboboxChange=false;

    internal void ConsiderChangePostback(ViewModelColumn vcol,DropDownList cb)
    {
      // When enabled, each change of the dropdown posts back and triggers an internal data bind.
      if (PostbackOnComboboxChange)
      {
        cb.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
        cb.AutoPostBack=true;
      }
    }
    void cb_SelectedIndexChanged(object sender, EventArgs e)
    {
      //AutoPostback..
      ViewModelDataBindNeeded();
    }
    #endregion

    public bool GridSizeFixedWithScrollbar { get; set; }
    public int CommandoColumnWidth
    {
      get { return _commandoColumnWidth; }
      set { _commandoColumnWidth = value; }
    }
    /// <summary>
    /// Default width in pixels applied by UpdateCommandCol.
    /// </summary>
    private int _commandoColumnWidth = 90;

    public event EventHandler<OnGridViewSelectionArgs> OnGridViewSelection;

    internal void SetPageIndexOnGridView(GridView gv, int newpageindex)
    {
      gv.PageIndex = newpageindex;
      // Saved so that CreateChildControls restores the page after a postback.
      this.ViewState[gv.ID + "_PageIndex"] = newpageindex;
    }

    /// <summary>
    /// The index is always stored. With subscribers, the values are applied and rebound without
    /// saving before the event is raised. Selected is the selected row's DataKeys value, or null
    /// when the index is not below the key count.
    /// </summary>
    internal void SetSelectedIndexOnGridView(GridView gv)
    {
      int newselflectindex = gv.SelectedIndex;
      this.ViewState[gv.ID + "_SelectedIndex"] = newselflectindex;
      if (OnGridViewSelection != null)
      {
        Apply(false, false, true);
        object theid=null;
        if (newselflectindex < gv.DataKeys.Count)
          theid = gv.DataKeys[newselflectindex].Value;
        // The view model class name is the grid ID without its first five characters.
        string nameofviewmodelclass = gv.ID.Substring(5);
        ViewModelClass vmc = ViewModel.AllViewModelClasses[nameofviewmodelclass];
        OnGridViewSelection(this,new OnGridViewSelectionArgs(){ GridView =gv, ViewModelClass = vmc, Selected = theid});
      }
    }

    internal int GetPageIndexOnGridView(GridView gv)
    {
      object o=this.ViewState[gv.ID + "_PageIndex"] ;
      if (o is int)
      {
        return (int) o;
      }
      // Zero, the first page, when nothing was stored.
      return 0;
    }

    internal int GetSelectedIndexOnGridView(GridView gv)
    {
      object o = this.ViewState[gv.ID + "_SelectedIndex"];
      if (o is int)
      {
        return (int)o;
      }
      // -1 means no selection, which callers reject by checking selectedrow >= 0.
      return -1;
    }

    /// <summary>
    /// Copies every entry of _variables into the data source view's OCL variables, replacing a
    /// variable of the same name; does nothing before EnsureVariables has run.
    /// </summary>
    private void SetViewModelVarsInEDS(Eco.Web.UI.WebControls.EcoDataSource eds)
    {
      var toVarlis = ((IDataSource)eds).GetView("") as Eco.Web.UI.WebControls.EcoDataSourceView;
      var toVarLis=toVarlis.OclVariables as IModifiableVariableList;
      if (_variables != null)
      {
        foreach (IExternalVariable var in (IExternalVariableList)_variables)
        {
          // a second bind on the same request (Apply, then DataBind) replaces the earlier value
          if (toVarLis[var.Name] != null)
            toVarLis.Remove(var.Name);
          toVarLis.Add(var.Name, var.Element);
        }
      }
    }

    /// <summary>
    /// Rebuilt by EnsureVariables on each root select and in RestoreOldValues; shared by the
    /// select, update and snapshot paths.
    /// </summary>
    IModifiableVariableList _variables;
 
    /// <summary>
    /// Creates a new list with one entry per OCL variable of the view model, holding the element of
    /// its handle or null when it has no handle.
    /// </summary>
    private void EnsureVariables(ViewModelClass vmc)
    {
      IEcoObject obj = GetObject();
      _variables = vmc.ViewModel.EcoSpace.GetEcoService<IVariableFactoryService>().CreateVariableList();

      var lis = vmc.ViewModel.OclVariables(false);
      foreach (Eco.Handles.OclVariable var in lis.OclVariableCollection)
      {
        IElement h =null;
        if (var.ElementHandle != null)
          h = var.ElementHandle.Element;
        _variables.Add(var.VariableName,h);
      }
    }

    /// <summary>
    /// Set by OnDataRetrieved and read by HandleSelect right after its Select call.
    /// </summary>
    private IEnumerable _retrievedDataMailBox;

    /// <summary>
    /// Walks to the row at index and reads its "ExternalId" property. Example: index 2 over two
    /// rows runs past the end and returns "$null$".
    /// </summary>
    private string GetExternalIdFromResultData(int index,IEnumerable iEnumerable)
    {
      int counter=0;
      foreach (ICustomTypeDescriptor ctd in iEnumerable)
      {
        if(index==counter)
        {
          return ctd.GetProperties()["ExternalId"].GetValue(ctd) as string;
        }
        counter++;
      }
      return "$null$";
    }

    protected void OnDataRetrieved(IEnumerable data)
    {
      // Hands the selected rows to HandleSelect, which stores them in _data for the class being
      // selected.
      _retrievedDataMailBox = data;
      if (data is System.Collections.IList)
      {
        bool foundnotnull = true;
        foreach (IElementProvider ctd in data)
        {
          if (ctd.Element != null && ctd.Element.AsObject != null)
          {
            if (foundnotnull) //always the first time...
            {
              foundnotnull = false;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// ViewModelDataBindNeeded fills these with validation off, apply from
  /// AutoApplyBeforeInternalDataBind, save on and rebind on before raising
  /// OnBeforeInternalDataBind.
  /// </summary>
  public class OnBeforeInternalDataBindArgs : EventArgs
  {
    /// <summary>
    /// You can not PerformValidation () if you have not performed PerformApply (Stmt not implemented !!)
    /// </summary>
    public bool PerformValidation { get; set; }
    /// <summary>
    /// When false, the save and rebind still run, but control values are not applied.
    /// </summary>
    public bool PerformApply { get; set; }
    public bool PerformSaveToDatabase { get; set; }
    public bool PerformDataBind { get; set; }
    /// <summary>
    /// True skips applying, saving and binding altogether.
    /// </summary>
    public bool CancelOperation { get; set; }
  }

  /// <summary>
  /// Selected holds the DataKeys value of the chosen row, or null when the index is outside the
  /// keys.
  /// </summary>
  public class OnGridViewSelectionArgs : EventArgs
  {
    public GridView GridView;
    public object Selected;
    public ViewModelClass ViewModelClass;
  }
}
