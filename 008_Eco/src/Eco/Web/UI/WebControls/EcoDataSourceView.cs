/*
 * Exposes objects from an ECO object space to ASP.NET data-bound controls as a DataSourceView.
 * Reading goes through ExecuteSelect to DoSelect, which picks a root (an object by external id,
 * the result of a persistence-storage OCL query, or a typed null), evaluates the optional
 * Expression on it, and has the adapter turn the result into a sortable rendered list. Insert,
 * update and delete find the target object by an ExternalId key, check that the current select
 * result contains it, and apply values inside an undo transaction. Unless the owner asks for
 * manual updates, all dirty objects are then saved. Parameters become OCL variables, which are
 * cached until the parameters change. Configure must run before each use of the adapter.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;

using System.ComponentModel;
using Eco.Services;
using Eco.UmlRt;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;

using Eco.ObjectRepresentation;
using Eco.Handles;

namespace Eco.Web.UI.WebControls
{
  /// <summary>
  /// Also implements IStateManager so that the Parameters collection survives postbacks through
  /// view state.
  /// </summary>
  public class EcoDataSourceView : DataSourceView, IStateManager
  {
    /// <summary>
    /// The data source control that owns this view; supplies the EcoSpaceManager, root settings,
    /// ManualUpdate and design-time state.
    /// </summary>
    readonly EcoDataSource m_Owner;
    readonly HttpContext m_Context;

    /// <summary>
    /// Builds the property descriptors and rendered lists; reconfigured from this view's settings
    /// by every Configure call.
    /// </summary>
    readonly EcoDataSourceViewAdapter m_EcoDataSourceViewAdapter;

    /// <summary>
    /// Created lazily by Columns so that it is bound to ElementStaticContext.
    /// </summary>
    EcoDataSourceColumnCollection m_Columns;
    public ParameterCollection m_Parameters;
    /// <summary>
    /// Set once TrackViewState has run; a Parameters collection created afterwards starts tracking
    /// at once.
    /// </summary>
    bool m_TrackingViewState;

    /// <summary>
    /// Root element of the most recent select; cleared at the start of each select, so it stays
    /// null after a cancelled or failed one.
    /// </summary>
    IElement m_Element = null;
    bool m_TranslateNullToEmptyString = true;
    String m_Expression = "";
    String m_PsExpression = "";
    /// <summary>
    /// Passed unchanged to the persistence OCL query together with PsOffset; the default of -1 is
    /// handed to the query service as is.
    /// </summary>
    Int32 m_PsMaxAnswers = -1;
    Int32 m_PsOffset = 0;

    Boolean m_AddDefaultProperties = true;
    Boolean m_AddDefaultNestings = false;
    Boolean m_ValidateRowOnInsert = true;
    Boolean m_ValidateRowOnUpdate = true;
    Boolean m_AddExternalId = true;
    Boolean m_AddSelfColumn = false;

    MemberVisibility m_MemberVisibility = MemberVisibility.PublicOnly;

    DeleteMode m_DeleteMode = DeleteMode.Delete;
    InsertMode m_InsertMode = Web.UI.WebControls.InsertMode.AddNew;
    NullRowMode m_NullRowMode = NullRowMode.AddColItself;
    Boolean m_SupportSorting = true;
    FilterMode m_FilterMode = FilterMode.None;

    /// <summary>
    /// Cache for OclVariables; m_oclVariablesCurrent is cleared by the ParametersChanged handler so
    /// the list is rebuilt on its next read.
    /// </summary>
    IModifiableVariableList m_OclVariables = null;
    Boolean m_oclVariablesCurrent = false;
    /// <summary>
    /// Only stores references; no services are looked up until a property or operation needs them.
    /// </summary>
    public EcoDataSourceView(EcoDataSource owner, string name, HttpContext context) : base(owner, name)
    {
      m_Owner = owner;
      m_Context = context;

      m_EcoDataSourceViewAdapter = new EcoDataSourceViewAdapter(this);
    }

    /// <summary>
    /// Declares one OCL variable per parameter and, at run time, fills in the current values. An
    /// OclParameter supplies its own static type. Any other parameter has its TypeCode mapped to
    /// the matching CLR type, with Empty, Object and DBNull treated as String. For example, a plain
    /// parameter "Id" of TypeCode.Int32 becomes an Int32 variable named Id. Returns null when there
    /// is no variable factory service, for instance when the owner has no EcoSpaceManager. A null
    /// collection gives an empty list.
    /// </summary>
    private IModifiableVariableList GetOclVariables(ParameterCollection parameters)
    {
      IVariableFactoryService variableFac = this.InternalGetEcoService<IVariableFactoryService>();
      if (variableFac == null)
        return null;
      IModifiableVariableList result = variableFac.CreateVariableList();

      if (parameters != null)
      {
        foreach (Parameter param in parameters)
        {
          if (param is OclParameter)
            result.Add(param.Name, (param as OclParameter).GetStaticType(m_Owner));
          else
          {
            // String is the fallback for any TypeCode that the switch does not list.
            Type t = typeof(String);
            switch (param.Type)
            {
              case TypeCode.Boolean: t = typeof(Boolean); break;
              case TypeCode.Byte: t = typeof(Byte); break;
              case TypeCode.Char: t = typeof(Char); break;
              case TypeCode.DateTime: t = typeof(DateTime); break;
              case TypeCode.Decimal: t = typeof(Decimal); break;
              case TypeCode.Double: t = typeof(Double); break;
              case TypeCode.Empty: t = typeof(String); break;
              case TypeCode.Object: t = typeof(String); break;
              case TypeCode.DBNull: t = typeof(String); break;
              case TypeCode.SByte: t = typeof(SByte); break;
              case TypeCode.Single: t = typeof(Single); break;
              case TypeCode.String: t = typeof(String); break;

              case TypeCode.Int16: t = typeof(Int16); break;
              case TypeCode.Int32: t = typeof(Int32); break;
              case TypeCode.Int64: t = typeof(Int64); break;

              case TypeCode.UInt16: t = typeof(UInt16); break;
              case TypeCode.UInt32: t = typeof(UInt32); break;
              case TypeCode.UInt64: t = typeof(UInt64); break;
            }
            result.Add(param.Name, t);
          }

        }
        // At design time only the variable types are declared; values need a live HttpContext and
        // page controls.
        if (!m_Owner.IsDesignTime)
        {
          IDictionary parameterValues = parameters.GetValues(m_Context, m_Owner);

          // GetValues keys its entries by parameter name, and every parameter was declared above,
          // so each lookup finds its variable.
          foreach (DictionaryEntry de in parameterValues)
            result[(String)de.Key].Element.AsObject = de.Value;
        }
      }
      return result;
    }

    /// <summary>
    /// Built on first read and then reused; a failed build caches null as current too. If
    /// Parameters was never read, m_Parameters is null and the list is empty.
    /// </summary>
    public IExternalVariableList OclVariables
    {
      get
      {
        if (m_oclVariablesCurrent)
          return m_OclVariables;
        m_OclVariables = GetOclVariables(m_Parameters);
        m_oclVariablesCurrent = true;
        return m_OclVariables;
      }
    }

    /// <summary>
    /// Rebuilt on every read and never cached. It holds only the non-OCL parameters, added as
    /// clones so that m_Parameters itself is not changed.
    /// </summary>
    public IExternalVariableList OclVariablesForOclParameters
    {
      get
      {
        ParameterCollection oclParameters = new ParameterCollection();
        foreach (Parameter param in m_Parameters)
        {
          if (!(param is OclParameter))
            oclParameters.Add(((ICloneable)param).Clone() as Parameter);
        }
        return GetOclVariables(oclParameters);
      }
    }

    /// <summary>
    /// Pushes the view's current settings into the adapter. In design mode the NullRowMode is
    /// forced to AddColItself; otherwise the configured mode is used. Whether adding rows is
    /// allowed is derived from InsertMode not being Disallow. Callers invoke this before every use
    /// of the adapter, so a setting changed between requests takes effect on the next operation.
    /// </summary>
    void Configure(bool designMode)
    {
      if (designMode)
        m_EcoDataSourceViewAdapter.SetupProperties(m_Columns, m_AddDefaultProperties, false, m_AddDefaultNestings, m_AddExternalId, m_AddSelfColumn, m_MemberVisibility, null, designMode, NullRowMode.AddColItself, m_SupportSorting, (m_InsertMode != Web.UI.WebControls.InsertMode.Disallow), m_FilterMode);
      else
        m_EcoDataSourceViewAdapter.SetupProperties(m_Columns, m_AddDefaultProperties, false, m_AddDefaultNestings, m_AddExternalId, m_AddSelfColumn, m_MemberVisibility, null, designMode, m_NullRowMode, m_SupportSorting, (m_InsertMode != Web.UI.WebControls.InsertMode.Disallow), m_FilterMode);
    }

    /// <summary>
    /// Null when the owner has no EcoSpaceManager; operations that reach services through EcoSpace
    /// depend on one being present.
    /// </summary>
    public EcoSpace EcoSpace
    {
      get
      {
        if (m_Owner.EcoSpaceManager == null)
          return null;
        return m_Owner.EcoSpaceManager.EcoSpace;
      }
    }

    /// <summary>
    /// The root produced by the last ExecuteSelect, not re-evaluated on read.
    /// </summary>
    public IElement Element
    {
      get
      {
        return m_Element;
      }
    }
    public Type EcoSpaceType
    {
      get
      {
        if (m_Owner.EcoSpaceManager == null)
          return null;
        return m_Owner.EcoSpaceManager.EcoSpaceType;
      }
    }

    /// <summary>
    /// Each of these context properties returns a new object that reads the view's state on demand,
    /// so later changes to the expressions are reflected.
    /// </summary>
    public IStaticContext PsExpressionStaticContext
    {
      get
      {
        return new PsExpressionStaticContextImpl(this);
      }
    }

    public IStaticContext ExpressionStaticContext
    {
      get
      {
        return new ExpressionStaticContextImpl(this);
      }
    }

    public IStaticContext ElementStaticContext
    {
      get
      {
        return new ElementStaticContextImpl(this);
      }
    }

    public IEcoTypeSystem TypeSystem
    {
      get
      {
        ITypeSystemService tss = this.InternalGetEcoService<ITypeSystemService>();
        if (tss == null)
          return null;
        return tss.TypeSystem;
      }
    }


    /// <summary>
    /// Returns null instead of throwing when no EcoSpaceManager is assigned, which lets design-time
    /// code run without an object space.
    /// </summary>
    private T InternalGetEcoService<T>() where T : class
    {
      if (m_Owner.EcoSpaceManager == null)
        return default(T);
      return m_Owner.EcoSpaceManager.GetEcoService<T>();
    }

    /// <summary>
    /// Null is stored as an empty string, and change notification is raised only when the text
    /// really differs.
    /// </summary>
    public string Expression
    {
      get
      {
        return m_Expression;
      }
      set
      {
        if (value == null)
          value = "";
        if (m_Expression != value)
        {
          m_Expression = value;
          OnDataSourceViewChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Handlers are attached to the adapter's tuple descriptor, so they apply to every row the
    /// adapter renders.
    /// </summary>
    public event Eco.Handles.DeriveEventHandler DeriveValue
    {
      add
      {
        m_EcoDataSourceViewAdapter.TupleDescriptor.DeriveValue += value;
      }
      remove
      {
        m_EcoDataSourceViewAdapter.TupleDescriptor.DeriveValue -= value;
      }
    }

    public event Eco.Handles.ReverseDeriveEventHandler ReverseDeriveValue
    {
      add
      {
        m_EcoDataSourceViewAdapter.TupleDescriptor.ReverseDeriveValue += value;
      }
      remove
      {
        m_EcoDataSourceViewAdapter.TupleDescriptor.ReverseDeriveValue -= value;
      }
    }

    public string PsExpression
    {
      get
      {
        return m_PsExpression;
      }
      set
      {
        if (value == null)
          value = "";
        if (m_PsExpression != value)
        {
          m_PsExpression = value;
          OnDataSourceViewChanged(EventArgs.Empty);
        }
      }
    }
    public Int32 PsMaxAnswers
    {
      get
      {
        return m_PsMaxAnswers;
      }
      set
      {
        if (m_PsMaxAnswers != value)
        {
          m_PsMaxAnswers = value;
          OnDataSourceViewChanged(EventArgs.Empty);
        }
      }
    }

    public Int32 PsOffset
    {
      get
      {
        return m_PsOffset;
      }
      set
      {
        if (m_PsOffset != value)
        {
          m_PsOffset = value;
          OnDataSourceViewChanged(EventArgs.Empty);
        }
      }
    }
    public Boolean SupportSorting
    {
      get
      {
        return m_SupportSorting;
      }
      set
      {
        if (m_SupportSorting != value)
        {
          m_SupportSorting = value;
          OnDataSourceViewChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Unlike the properties above, this setter and the ones below raise the change notification on
    /// every assignment, even when the value is unchanged.
    /// </summary>
    public Boolean AddDefaultProperties
    {
      get
      {
        return m_AddDefaultProperties;
      }
      set
      {
        m_AddDefaultProperties = value;
        OnDataSourceViewChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Read only by ExecuteInsert; setting it raises no change notification because it does not
    /// alter the shape of the data.
    /// </summary>
    public Boolean ValidateRowOnInsert
    {
      get
      {
        return m_ValidateRowOnInsert;
      }
      set
      {
        m_ValidateRowOnInsert = value;
      }
    }

    public Boolean ValidateRowOnUpdate
    {
      get
      {
        return m_ValidateRowOnUpdate;
      }
      set
      {
        m_ValidateRowOnUpdate = value;
      }
    }

    public Boolean TranslateNullToEmptyString
    {
      get
      {
        return m_TranslateNullToEmptyString;
      }
      set
      {
        m_TranslateNullToEmptyString = value;
        OnDataSourceViewChanged(EventArgs.Empty);
      }
    }

    public Boolean AddExternalId
    {
      get
      {
        return m_AddExternalId;
      }
      set
      {
        m_AddExternalId = value;
        OnDataSourceViewChanged(EventArgs.Empty);
      }
    }

    public MemberVisibility MemberVisibility
    {
      get
      {
        return m_MemberVisibility;
      }
      set
      {
        m_MemberVisibility = value;
        OnDataSourceViewChanged(EventArgs.Empty);
      }
    }

    public NullRowMode NullRowMode
    {
      get
      {
        return m_NullRowMode;
      }
      set
      {
        m_NullRowMode = value;
        OnDataSourceViewChanged(EventArgs.Empty);
      }
    }
    /// <summary>
    /// Raises no change notification, although CanInsert and the insert flag passed by Configure
    /// both depend on it.
    /// </summary>
    public InsertMode InsertMode
    {
      get
      {
        return m_InsertMode;
      }
      set
      {
        m_InsertMode = value;
      }
    }

    public DeleteMode DeleteMode
    {
      get
      {
        return m_DeleteMode;
      }
      set
      {
        m_DeleteMode = value;
      }
    }

    /// <summary>
    /// Bound to ElementStaticContext so that column expressions are typed against the result of
    /// Expression.
    /// </summary>
    public EcoDataSourceColumnCollection Columns
    {
      get
      {
        if (m_Columns == null)
          m_Columns = new EcoDataSourceColumnCollection(ElementStaticContext);
        return m_Columns;
      }
    }

    /// <summary>
    /// Created on first access. Its change handler drops the cached OCL variables and notifies
    /// bound controls so they select again.
    /// </summary>
    public ParameterCollection Parameters
    {
      get
      {
        if (m_Parameters == null)
        {
          m_Parameters = new ParameterCollection();
          m_Parameters.ParametersChanged +=
            delegate(object o, EventArgs e)
            {
              m_oclVariablesCurrent = false;
              OnDataSourceViewChanged(EventArgs.Empty);
            };
          // If view state is being tracked, make sure the new collection of fields is too.
          if (m_TrackingViewState)
            ((IStateManager)m_Parameters).TrackViewState();
        }
        return m_Parameters;
      }
    }

    #region TypedList, GetRtd
    /// <summary>
    /// Configures the adapter in design mode before exposing it, so designers see the columns with
    /// the forced NullRowMode.
    /// </summary>
    public ITypedList TypedList
    {
      get
      {
        Configure(true);
        return m_EcoDataSourceViewAdapter;
      }
    }

    /// <summary>
    /// Unlike TypedList, this configures with design mode off before the adapter generates the
    /// sample rows.
    /// </summary>
    public IEnumerable GetDesignTimeData(int minimumRows, out bool isSampleData)
    {
      Configure(false);
      isSampleData = true;
      return m_EcoDataSourceViewAdapter.CreateTestData(minimumRows);
    }
    #endregion

    #region Delete(), Insert(), Select(), Update()
    /// <summary>
    /// These public wrappers expose the protected Execute methods for callers outside the
    /// DataSourceView pipeline.
    /// </summary>
    public int Delete(IDictionary keys, IDictionary oldValues)
    {
      return ExecuteDelete(keys, oldValues);
    }


    public int Insert(IDictionary values)
    {
      return ExecuteInsert(values);
    }


    public IEnumerable Select(DataSourceSelectArguments arguments)
    {
      return ExecuteSelect(arguments);
    }

    public int Update(IDictionary keys, IDictionary values, IDictionary oldValues)
    {
      return ExecuteUpdate(keys, values, oldValues);
    }
    #endregion

    // IStateManager ---------------------------------
    void IStateManager.LoadViewState(Object savedState)
    {
      // Goes through the Parameters getter, so the collection is created if needed before it
      // restores its state.
      if (savedState != null)
        ((IStateManager)Parameters).LoadViewState(savedState);
    }

    Object IStateManager.SaveViewState()
    {
      // The Parameters getter never returns null because it creates the collection, so the state
      // of the collection is always what gets saved.
      return Parameters != null ? ((IStateManager)m_Parameters).SaveViewState() : null;
    }

    void IStateManager.TrackViewState()
    {
      // Parameters created later begin tracking in the Parameters getter instead.
      m_TrackingViewState = true;
      if (m_Parameters != null)
        ((IStateManager)m_Parameters).TrackViewState();
    }

    Boolean IStateManager.IsTrackingViewState
    {
      get
      {
        return m_TrackingViewState;
      }
    }
    // IStateManager end -----------------------------

    // DataSourceView overrides ------------------------

    public override bool CanDelete
    {
      get
      {
        return m_DeleteMode != DeleteMode.Disallow;
      }
    }

    public override bool CanInsert
    {
      get
      {
        return m_InsertMode != InsertMode.Disallow;
      }
    }

    /// <summary>
    /// With paging unsupported, a select that asks for paging is rejected by
    /// RaiseUnsupportedCapabilitiesError in ExecuteSelect.
    /// </summary>
    public override bool CanPage
    {
      get { return false; }
    }

    public override bool CanRetrieveTotalRowCount
    {
      get { return false; }
    }

    public override bool CanSort
    {
      get
      {
        return SupportSorting;
      }
    }

    /// <summary>
    /// Always true, so the guard at the top of ExecuteUpdate always passes.
    /// </summary>
    public override bool CanUpdate
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Saves every dirty object in the space, not only those this view changed. Does nothing when
    /// there is no EcoSpace.
    /// </summary>
    void UpdateDatabase()
    {
      if (EcoSpace == null)
        return;
      IDirtyListService dl = EcoSpace.GetEcoService<IDirtyListService>();
      IPersistenceService ps = EcoSpace.GetEcoService<IPersistenceService>();
      ps.UpdateDatabaseWithList(dl.AllDirtyObjects());
    }

    /// <summary>
    /// Delete removes the object itself. Unlink only removes it from the current select result,
    /// which must be an object list that contains it. Disallow does nothing.
    /// </summary>
    void DoDelete(IObjectInstance obj)
    {
      switch (m_DeleteMode)
      {
        case DeleteMode.Delete:
          obj.Delete();
          break;
        case DeleteMode.Unlink:
          IObjectList objList = DoSelect() as IObjectList;
          if ((objList == null) || !objList.Contains(obj))
            throw new System.InvalidOperationException("Object not member of result list");
          objList.Remove(obj);
          break;
        case DeleteMode.Disallow:
          break;
        default:
          throw new NotImplementedException(m_DeleteMode.ToString());
      }
    }

    #region Delete triggers

    /// <summary>
    /// Flow: the object is looked up by key and checked against the select result, then Deleting
    /// may cancel and the object is deleted or unlinked. Next comes saving unless the owner uses
    /// ManualUpdate, then change notification and Deleted. Returns 0 when no object is found or
    /// Deleting cancels. Errors raised before the save finishes go to Deleted; if a handler sets
    /// ExceptionHandled, 1 is returned and nothing is thrown. Errors raised later are rethrown
    /// without a second Deleted.
    /// </summary>
    protected override int ExecuteDelete(System.Collections.IDictionary keys, System.Collections.IDictionary oldValues)
    {
      if (!CanDelete)
        throw new InvalidOperationException("Delete not supported");

      IObjectInstance obj = this.GetObject(keys);
      if (obj == null)
        return 0;

      EcoDataSourceObjectEventArgs evargs = new EcoDataSourceObjectEventArgs(obj);
      OnDeleting(evargs);
      if (evargs.Cancel)
        return 0;
      bool exceptionHandled = false;

      try {
        DoDelete(obj);
        if (!m_Owner.ManualUpdate)
          UpdateDatabase();
        exceptionHandled = true;
        OnDataSourceViewChanged(EventArgs.Empty);

        EcoDataSourceStatusEventArgs statusEvargs = new EcoDataSourceStatusEventArgs(null);
        OnDeleted(statusEvargs);
        return 1;
      } catch (Exception ex) {
        if (!exceptionHandled) {
          EcoDataSourceStatusEventArgs statusEvargs = new EcoDataSourceStatusEventArgs(ex);
          OnDeleted(statusEvargs);
          if (statusEvargs.ExceptionHandled)
            return 1;
        }
        throw;
      }
    }

    #endregion

    #region Insert triggers
    /// <summary>
    /// Returns null for Disallow, although ExecuteInsert never gets this far because CanInsert is
    /// false in that mode.
    /// </summary>
    IObjectInstance DoInsert()
    {
      switch (m_InsertMode)
      {
        case InsertMode.AddNew:
          return AddNewObject();
        case InsertMode.CreateNew:
          return CreateNewObject();
        case InsertMode.Disallow:
          break;
        default:
          throw new NotImplementedException(m_InsertMode.ToString());
      }
      return null;
    }

    /// <summary>
    /// Creates the object through the select result's AddNew, so the new object also becomes a
    /// member of that list.
    /// </summary>
    IObjectInstance AddNewObject()
    {
      IObjectList objList = DoSelect() as IObjectList;
      if ((objList == null) || !objList.SupportsAddNew)
        throw new InvalidOperationException("List does not support AddNew");
      return objList.AddNew() as IObjectInstance;
    }

    /// <summary>
    /// Creates a standalone object of the item type of Expression's static type. Returns null when
    /// that type is not a class or there is no object space.
    /// </summary>
    IObjectInstance CreateNewObject()
    {
      IClass umlcls = Eco.Handles.HandleUtils.ItemType(ElementStaticContext.StaticUmlType) as IClass;
      if ((umlcls == null) || (EcoSpace == null))
        return null;
      IObjectFactoryService oideSrv = EcoSpace.GetEcoService<IObjectFactoryService>();
      return oideSrv.CreateNewObject(umlcls);
    }

    /// <summary>
    /// The new object is created before the undo transaction starts. Only the value assignment and
    /// row validation run inside it, and any failure there rolls the transaction back. The rest of
    /// the flow and the error reporting through Inserted follow the same pattern as ExecuteDelete.
    /// </summary>
    protected override int ExecuteInsert(IDictionary values)
    {
      if (!CanInsert)
        throw new InvalidOperationException("Insert not supported");
      Configure(false);

      System.ComponentModel.CancelEventArgs evargs = new System.ComponentModel.CancelEventArgs();
      OnInserting(evargs);
      if (evargs.Cancel)
        return 0;
      Boolean exceptionHandled = false;

      try
      {
        IObjectInstance newObj = DoInsert();
        EcoDataSourceObjectEventArgs objEvargs = new EcoDataSourceObjectEventArgs(newObj);

        IUndoService undoService = EcoSpace.GetEcoService<IUndoService>();
        undoService.StartTransaction();
        try
        {
          // With no values the object is left as created, but it is still validated if
          // ValidateRowOnInsert is set.
          if ((values != null) && (values.Count > 0))
            ApplyValues(newObj, values, null);

          if (ValidateRowOnInsert)
            OnValidatingRow(objEvargs);

          // A cancelled validation is turned into an exception so that it goes through the
          // rollback and is reported to Inserted like any other failure.
          if(objEvargs.Cancel)
            throw new RowValidationFailedException();

          undoService.CommitTransaction();
        }
        catch
        {
          undoService.RollbackTransaction();
          throw;
        }

        if (!m_Owner.ManualUpdate)
          UpdateDatabase();
        exceptionHandled = true;
        OnDataSourceViewChanged(EventArgs.Empty);

        EcoDataSourceStatusEventArgs statusEvargs = new EcoDataSourceStatusEventArgs(null);
        OnInserted(statusEvargs);
        return 1;
      }
      catch (Exception ex)
      {
        if (!exceptionHandled)
        {
          EcoDataSourceStatusEventArgs statusEvargs = new EcoDataSourceStatusEventArgs(ex);
          OnInserted(statusEvargs);
          if (statusEvargs.ExceptionHandled)
            return 1;
        }
        throw;
      }
    }
    #endregion

    #region Select overrides
    /// <summary>
    /// Chooses the root: RootExternalId takes precedence, PsExpression is used only when
    /// RootExternalId is empty, and if neither yields an element a typed null of
    /// RootExternalIdClass is used. Expression is then evaluated with that root, which may be null.
    /// If every setting is empty, the result is null. It is also re-run by AddNewObject, Unlink and
    /// the membership check, so each of those evaluates the query afresh.
    /// </summary>
    IElement DoSelect()
    {
      Configure(false);
      IElement elem = null;
      if (!string.IsNullOrEmpty(m_Owner.RootExternalId))
      {
        elem = EcoSpace.GetEcoService<IExternalIdService>().ObjectForId(m_Owner.RootExternalId);
      }
      else if (!string.IsNullOrEmpty(PsExpression))
      {
        IOclPsService psService = EcoSpace.GetEcoService<IOclPsService>();
        elem = psService.Execute(null, OclVariables, PsExpression, PsMaxAnswers, PsOffset);
      }

      if (elem == null && m_Owner.RootExternalIdClass != null)
      {
        elem = EcoServiceHelper.GetVariableFactoryService(EcoSpace).CreateTypedNullReference(m_Owner.RootExternalIdClass);
      }

      if (!string.IsNullOrEmpty(Expression))
      {
        IOclService oclService = EcoSpace.GetEcoService<IOclService>();
        elem = oclService.Evaluate(elem, Expression, OclVariables);
      }
      return elem;
    }

    /// <summary>
    /// Sort support is announced before Selecting runs, so handlers see the real capabilities. Sort
    /// text takes the form "Name DESC": "Name DESC" sorts descending, "Name" or "Name ASC"
    /// ascending, and any other direction throws. An unknown property name is ignored without
    /// sorting. With no sort text, rows are sorted on ExternalId when both the tuple descriptor and
    /// the owner allow it. Returns null when Selecting cancels.
    /// </summary>
    protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
    {
      EcoDataSourceSelectingEventArgs evargs = new EcoDataSourceSelectingEventArgs(arguments);
      string sortExpression = arguments.SortExpression;

      if (CanSort)
        arguments.AddSupportedCapabilities(DataSourceCapabilities.Sort);

      OnSelecting(evargs);
      if (evargs.Cancel)
        return null;
      m_Element = null;

      RenderedList data = null;
      // Throws if the control asked for paging or a total row count, since CanPage and
      // CanRetrieveTotalRowCount are false.
      arguments.RaiseUnsupportedCapabilitiesError(this);
      Boolean exceptionHandled = false;
      try
      {
        m_Element = DoSelect();
        data = m_EcoDataSourceViewAdapter.CreateRenderedList();

        if (!string.IsNullOrEmpty(sortExpression))
        {
          ListSortDirection direction = ListSortDirection.Ascending;
          // Splits at the first space only, so a property name with no direction gives a single
          // part.
          string[] parts = sortExpression.Split(new char[] { ' ' }, 2);
          if (parts.Length == 2)
            if (parts[1].ToUpper() == "DESC")
              direction = ListSortDirection.Descending;
            else if (parts[1].ToUpper() != "ASC")
              throw new ArgumentException("Unknown sort direction " + parts[1]);

          PropertyDescriptorCollection adesc = ((ITypedList)data).GetItemProperties(null);
          PropertyDescriptor desc = adesc.Find(parts[0], true);
          if (desc != null)
            data.ApplySort(desc, direction);
        }
        else    // if no explicit sorting then sort on ExternalId
        {
          if ((m_EcoDataSourceViewAdapter.TupleDescriptor).SupportSorting &&
          (m_Owner != null) && m_Owner.SortOnExternalIdWhenNoExplicitSort)
          {
            PropertyDescriptorCollection adesc = ((ITypedList)data).GetItemProperties(null);
            PropertyDescriptor desc = adesc.Find("ExternalId", true);
            if (desc != null)
              data.ApplySort(desc, ListSortDirection.Ascending);
          }
        }

        // The lists are made current before Selected is raised, so handlers see the final rows.
        data.MakeListsCurrent();
        exceptionHandled = true;

        EcoDataSourceStatusEventArgs statusEvargs = new EcoDataSourceStatusEventArgs(null);
        OnSelected(statusEvargs);
        return data;
      }
      catch (Exception ex)
      {
        if (!exceptionHandled)
        {
          EcoDataSourceStatusEventArgs statusEvargs = new EcoDataSourceStatusEventArgs(ex);
          OnSelected(statusEvargs);
          // If the failure happened before the rendered list was built, data is still null and
          // null is returned.
          if (statusEvargs.ExceptionHandled)
            return data;
        }
        throw;
      }
    }
    #endregion

    /// <summary>
    /// Runs a trial: it gets or creates the object, applies the values and raises ValidatingRow,
    /// then always rolls back. Null keys mean a new row made according to InsertMode; otherwise the
    /// object is found by its ExternalId key. Returns true only when no validation handler cancels.
    /// Exceptions still propagate after the rollback.
    /// </summary>
    public Boolean IsValidNewValues(IDictionary keys, IDictionary values)
    {
      IUndoService undoService = EcoSpace.GetEcoService<IUndoService>();
      Boolean result = false;

      Configure(false);

      undoService.StartTransaction();
      try
      {
        IObjectInstance newObj = null;
        if (keys == null)
        {
          switch (m_InsertMode)
          {
            case Web.UI.WebControls.InsertMode.AddNew:
              newObj = AddNewObject();
              break;
            case Web.UI.WebControls.InsertMode.CreateNew:
              newObj = CreateNewObject();
              break;
          }
        }
        else
          newObj = GetObject(keys);

        ApplyValues(newObj, values, null);

        EcoDataSourceObjectEventArgs evargs = new EcoDataSourceObjectEventArgs(newObj);
        OnValidatingRow(evargs);
        result = !evargs.Cancel;
      }
      finally
      {
        undoService.RollbackTransaction();
      }
      return result;
    }

    /// <summary>
    /// Writes each entry through the adapter's property descriptor of the same name onto the
    /// rendered tuple for obj. An unknown name throws, and read-only properties are skipped. A
    /// value equal to its old value is also skipped, so untouched fields are not written back. For
    /// a String property, null becomes "" when TranslateNullToEmptyString is set. A value of
    /// another type goes through the descriptor's TypeConverter if it can convert it, for example
    /// the string "42" for an Int32 property.
    /// </summary>
    private void ApplyValues(IObjectInstance obj, IDictionary values, IDictionary oldValues)
    {
      if (values == null)
        return;
      object downcastRoot = m_EcoDataSourceViewAdapter.GetRenderedTupleForElement(obj);
      ITypedList typedList = m_EcoDataSourceViewAdapter;
      foreach (string name in values.Keys)
      {
        // Descriptors are fetched from the adapter, which Configure set up before this method is
        // called.
        PropertyDescriptorCollection descriptors = typedList.GetItemProperties(null);
        PropertyDescriptor descriptor = descriptors[name];
        if (descriptor == null)
          throw new System.Exception("DataSource has no descriptor called " + name);
        if (descriptor.IsReadOnly)
          continue;

        Object value = values[name];
        Boolean applyCurrentValue = true;
        
        if((oldValues != null) && oldValues.Contains(name) && object.Equals(oldValues[name], value))
          applyCurrentValue = false;

        if (applyCurrentValue)
        {
          if (value == null && 
            descriptor.PropertyType == typeof(String) &&
            TranslateNullToEmptyString)
            value = "";
          if ((value != null) && (value.GetType() != descriptor.PropertyType) &&
            (descriptor.Converter != null) && descriptor.Converter.CanConvertFrom(value.GetType()))
            value = descriptor.Converter.ConvertFrom(value);

          descriptor.SetValue(downcastRoot, value);
        }
      }
    }

    #region Update triggers
    /// <summary>
    /// Updating and ValidatingRow get separate event-args objects, so validation always starts with
    /// Cancel false. Values are applied and validated inside an undo transaction that is rolled
    /// back on failure. Unlike delete and insert, change notification runs before exceptionHandled
    /// is set, so an exception thrown there is also reported to Updated. Returns 0 when no object
    /// is found or Updating cancels.
    /// </summary>
    protected override int ExecuteUpdate(IDictionary keys, IDictionary values, IDictionary oldValues)
    {
      if (!CanUpdate)
        throw new InvalidOperationException("Update not supported");
      Configure(false);

      IObjectInstance obj = this.GetObject(keys);
      if (obj == null)
        return 0;

      EcoDataSourceObjectEventArgs evargs = new EcoDataSourceObjectEventArgs(obj);
      OnUpdating(evargs);
      if (evargs.Cancel)
        return 0;
      Boolean exceptionHandled = false;

      evargs = new EcoDataSourceObjectEventArgs(obj);
      try
      {
        IUndoService undoService = EcoSpace.GetEcoService<IUndoService>();
        undoService.StartTransaction();
        try
        {
          ApplyValues(obj, values, oldValues);
          if (ValidateRowOnUpdate)
            OnValidatingRow(evargs);
          if (evargs.Cancel)
            throw new RowValidationFailedException();
          undoService.CommitTransaction();
        }
        catch
        {
          undoService.RollbackTransaction();
          throw;
        }
        if (!m_Owner.ManualUpdate)
          UpdateDatabase();
        OnDataSourceViewChanged(EventArgs.Empty);
        exceptionHandled = true;

        EcoDataSourceStatusEventArgs statusEvargs = new EcoDataSourceStatusEventArgs(null);
        OnUpdated(statusEvargs);
        return 1;
      }
      catch (Exception ex)
      {
        if(!exceptionHandled)
        {
          EcoDataSourceStatusEventArgs statusEvargs = new EcoDataSourceStatusEventArgs(ex);
          OnUpdated(statusEvargs);
          if (statusEvargs.ExceptionHandled)
            return 1;
        }
        throw;
      }
    }
    #endregion

    /// <summary>
    /// The keys must be exactly one entry, "ExternalId", with a string value. For example, keys
    /// holding ExternalId and Name together throw, and so does an empty dictionary. An id that
    /// resolves to no object gives null, which callers turn into a count of 0. A found object
    /// outside the current select result throws.
    /// </summary>
    private IObjectInstance GetObject(IDictionary keys)
    {
      IExternalIdService extSvc = this.InternalGetEcoService<IExternalIdService>();
      if (keys.Count == 0)
        throw new ArgumentException("There is no key field defined in the UI component");
      object extIdValue = keys["ExternalId"];
      if ((extIdValue == null) || !(extIdValue is String) || !(keys.Count == 1))
        throw new ArgumentException("Key must consist of ExternalId only");

      IObjectInstance obj = extSvc.ObjectForId((String)extIdValue);
      if ((obj != null) && !IsMemberOfResult(obj))
        throw new System.InvalidOperationException("Object not member of result list");
      return obj;
    }

    /// <summary>
    /// Re-runs DoSelect. A list result is searched for the object; a single result must wrap the
    /// same object; a null result never matches.
    /// </summary>
    private bool IsMemberOfResult(IObjectInstance obj)
    {
      IElement elem = DoSelect();
      IObjectList objList = elem as IObjectList;
      if (objList != null)
        return objList.Contains(obj);
      return (elem != null) && object.Equals(elem.AsObject, obj.AsObject);
    }

    /// <summary>
    /// Handlers are kept in the base class's Events list under the static keys declared next to
    /// each event.
    /// </summary>
    private T GetEvent<T>(Object key) where T : class
    {
      return Events[key] as T;
    }

    public event EcoDataSourceSelectingEventHandler Selecting
    {
      add
      {
        this.Events.AddHandler(EventSelecting, value);
      }
      remove
      {
        this.Events.RemoveHandler(EventSelecting, value);
      }
    }
    /// <summary>
    /// Each event has its own static key object, so handlers of different events never mix in the
    /// shared Events list.
    /// </summary>
    static readonly Object EventSelecting = "EventSelecting";
    protected virtual void OnSelecting(EcoDataSourceSelectingEventArgs e)
    {
      EcoDataSourceSelectingEventHandler eh = GetEvent<EcoDataSourceSelectingEventHandler>(EventSelecting);
      if (eh != null)
        eh(this, e);
    }

    public event EcoDataSourceStatusEventHandler Selected
    {
      add
      {
        this.Events.AddHandler(EventSelected, value);
      }
      remove
      {
        this.Events.RemoveHandler(EventSelected, value);
      }
    }
    static readonly Object EventSelected = "EventSelected";
    protected virtual void OnSelected(EcoDataSourceStatusEventArgs e)
    {
      EcoDataSourceStatusEventHandler eh = GetEvent<EcoDataSourceStatusEventHandler>(EventSelected);
      if (eh != null)
        eh(this, e);
    }

    public event EcoDataSourceObjectEventHandler Deleting
    {
      add
      {
        this.Events.AddHandler(EventDeleting, value);
      }
      remove
      {
        this.Events.RemoveHandler(EventDeleting, value);
      }
    }
    static readonly Object EventDeleting = "EventDeleting";
    protected virtual void OnDeleting(EcoDataSourceObjectEventArgs e)
    {
      EcoDataSourceObjectEventHandler eh = GetEvent<EcoDataSourceObjectEventHandler>(EventDeleting);
      if (eh != null)
        eh(this, e);
    }

    public event EcoDataSourceObjectEventHandler ValidatingRow
    {
      add
      {
        this.Events.AddHandler(EventValidatingRow, value);
      }
      remove
      {
        this.Events.RemoveHandler(EventValidatingRow, value);
      }
    }
    static readonly Object EventValidatingRow = "EventValidatingRow";
    protected virtual void OnValidatingRow(EcoDataSourceObjectEventArgs e)
    {
      EcoDataSourceObjectEventHandler eh = GetEvent<EcoDataSourceObjectEventHandler>(EventValidatingRow);
      if (eh != null)
        eh(this, e);
    }

    public event EcoDataSourceStatusEventHandler Deleted
    {
      add
      {
        this.Events.AddHandler(EventDeleted, value);
      }
      remove
      {
        this.Events.RemoveHandler(EventDeleted, value);
      }
    }
    static readonly Object EventDeleted = "EventDeleted";
    protected virtual void OnDeleted(EcoDataSourceStatusEventArgs e)
    {
      EcoDataSourceStatusEventHandler eh = GetEvent<EcoDataSourceStatusEventHandler>(EventDeleted);
      if (eh != null)
        eh(this, e);
    }

    public event EcoDataSourceInsertingEventHandler Inserting
    {
      add
      {
        this.Events.AddHandler(EventInserting, value);
      }
      remove
      {
        this.Events.RemoveHandler(EventInserting, value);
      }
    }
    static readonly Object EventInserting = "EventInserting";
    /// <summary>
    /// Takes plain CancelEventArgs, and ExecuteInsert reads only Cancel from it after the handlers
    /// run.
    /// </summary>
    protected virtual void OnInserting(System.ComponentModel.CancelEventArgs e)
    {
      EcoDataSourceInsertingEventHandler eh = GetEvent<EcoDataSourceInsertingEventHandler>(EventInserting);
      if (eh != null)
        eh(this, e);
    }

    public event EcoDataSourceStatusEventHandler Inserted
    {
      add
      {
        this.Events.AddHandler(EventInserted, value);
      }
      remove
      {
        this.Events.RemoveHandler(EventInserted, value);
      }
    }
    static readonly Object EventInserted = "EventInserted";
    protected virtual void OnInserted(EcoDataSourceStatusEventArgs e)
    {
      EcoDataSourceStatusEventHandler eh = GetEvent<EcoDataSourceStatusEventHandler>(EventInserted);
      if (eh != null)
        eh(this, e);
    }

    public event EcoDataSourceObjectEventHandler Updating
    {
      add
      {
        this.Events.AddHandler(EventUpdating, value);
      }
      remove
      {
        this.Events.RemoveHandler(EventUpdating, value);
      }
    }
    static readonly Object EventUpdating = "EventUpdating";
    protected virtual void OnUpdating(EcoDataSourceObjectEventArgs e)
    {
      EcoDataSourceObjectEventHandler eh = GetEvent<EcoDataSourceObjectEventHandler>(EventUpdating);
      if (eh != null)
        eh(this, e);
    }

    public event EcoDataSourceStatusEventHandler Updated
    {
      add
      {
        this.Events.AddHandler(EventUpdated, value);
      }
      remove
      {
        this.Events.RemoveHandler(EventUpdated, value);
      }
    }
    static readonly Object EventUpdated = "EventUpdated";
    protected virtual void OnUpdated(EcoDataSourceStatusEventArgs e)
    {
      EcoDataSourceStatusEventHandler eh = GetEvent<EcoDataSourceStatusEventHandler>(EventUpdated);
      if (eh != null)
        eh(this, e);
    }

    /// <summary>
    /// Supplies type information for OCL expressions at design time and run time. Services and the
    /// type system come from the view, while subclasses define the root type and the variables.
    /// </summary>
    abstract class StaticContextImpl : IStaticContext
    {
      private readonly EcoDataSourceView m_DataSourceView;

      protected StaticContextImpl(EcoDataSourceView dataSourceView) { m_DataSourceView = dataSourceView; }

      protected EcoDataSourceView EcoDataSourceView { get { return m_DataSourceView; } }

      #region implement IStaticContext

      IActionLanguageTypeService IStaticContext.ActionLanguageTypeService
      {
        get
        {
          return m_DataSourceView.InternalGetEcoService<IActionLanguageService>();
        }
      }

      public IOclPsTypeService OclPsTypeService
      {
        get
        {
          return m_DataSourceView.InternalGetEcoService<IOclPsTypeService>();
        }
      }

      public IOclTypeService OclTypeService
      {
        get
        {
          return m_DataSourceView.InternalGetEcoService<IOclTypeService>();
        }
      }

      protected abstract IClassifier StaticUmlType{ get; }
      IClassifier IStaticContext.StaticUmlType
      {
        get
        {
          return StaticUmlType;
        }
      }

      public abstract IExternalVariableList VariableList { get; }

      IEcoTypeSystem IStaticContext.TypeSystem
      {
        get
        {
          return m_DataSourceView.TypeSystem;
        }
      }
      #endregion
    }

    /// <summary>
    /// Persistence-storage queries are typed without a root, because DoSelect runs them with no
    /// root element.
    /// </summary>
    class PsExpressionStaticContextImpl : StaticContextImpl
    {
      public PsExpressionStaticContextImpl(EcoDataSourceView dataSourceView) : base(dataSourceView) { }

      public override IExternalVariableList VariableList { get { return EcoDataSourceView.OclVariables; } }

      protected override UmlRt.IClassifier StaticUmlType { get { return null; } }
    }

    /// <summary>
    /// Root type for Expression is the result type of PsExpression. Any error while typing the
    /// query gives null instead of throwing.
    /// </summary>
    class ExpressionStaticContextImpl : StaticContextImpl
    {
      public ExpressionStaticContextImpl(EcoDataSourceView dataSourceView) : base(dataSourceView) { }

      public override IExternalVariableList VariableList { get { return EcoDataSourceView.OclVariables; } }

      protected override IClassifier StaticUmlType
      {
        get
        {
          try
          {
            return OclPsTypeService == null ? null : OclPsTypeService.ExpressionType(EcoDataSourceView.PsExpression, EcoDataSourceView.PsExpressionStaticContext.StaticUmlType, false, VariableList);
          }
          catch
          {
            return null;
          }
        }
      }
    }

    /// <summary>
    /// Element type is the type Expression yields on the PsExpression result type, or on
    /// RootExternalIdClass when that is unknown, the same fallback DoSelect uses. Errors give null.
    /// </summary>
    class ElementStaticContextImpl : StaticContextImpl
    {
      public ElementStaticContextImpl(EcoDataSourceView dataSourceView) : base(dataSourceView) { }

      public override IExternalVariableList VariableList { get { return EcoDataSourceView.OclVariables; } }

      protected override IClassifier StaticUmlType
      {
        get
        {
          try
          {
            if (OclTypeService == null || EcoDataSourceView == null || EcoDataSourceView.ExpressionStaticContext == null)
              return null;
            IClassifier rootType = EcoDataSourceView.ExpressionStaticContext.StaticUmlType;
            if(rootType == null)
              rootType = EcoDataSourceView.m_Owner.RootExternalIdClass;
            return OclTypeService.ExpressionType(EcoDataSourceView.Expression, rootType, false, VariableList);
          }
          catch
          {
            return null;
          }
        }
      }
    }
  }
}
