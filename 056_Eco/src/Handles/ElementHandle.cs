namespace Eco.Handles
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.ComponentModel;

	using Eco.Globalization;
	using Eco.ObjectRepresentation;
	using Eco.Services;
	using Eco.Subscription;
	using Eco.UmlRt;

	/// <summary>
	/// Base of all handles: a component that gives an element, the static context it is known by
	/// (type, type services and OCL variables) and the services of the object space it reaches.
	/// Listeners subscribe to three kinds of change: the element, the static context and the
	/// effective enabled state. Derived classes say where services and types come from
	/// (RootHandle: an EcoSpace; RootedHandle: a root handle) and how the element is derived.
	/// </summary>
	[ToolboxItem(false)]
	public abstract class ElementHandle : Component, IElementHandle, IListSource, IEnumerable
	{
		private bool m_Enabled = true;
		private bool m_AddDefaultProperties = true;
		private IElement m_InternalElement;
		private OclVariables m_Variables;
		private string m_RefName;
		private Publisher m_ElementPublisher;
		private Publisher m_StaticContextPublisher;
		private Publisher m_EffectiveEnabledPublisher;
		private ChangeAdapter m_ActiveAdapter;
		private ChangeAdapter m_VariablesAdapter;

		protected ElementHandle()
			: base()
		{
		}

		#region Element
		/// <summary>
		/// The value of the handle; null while the handle is not effectively enabled.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IElement Element
		{
			get
			{
				if (!EffectiveEnabled)
					return null;
				EnsureInternalElement();
				return InternalElement;
			}
		}

		/// <summary>
		/// The element as last derived or set, without bringing it up to date.
		/// </summary>
		protected IElement InternalElement
		{
			get { return m_InternalElement; }
			set { m_InternalElement = value; }
		}

		/// <summary>
		/// Brings InternalElement up to date; called before Element is read. The element of a
		/// handle that is set from outside is always current, so the base does nothing.
		/// </summary>
		protected virtual void EnsureInternalElement()
		{
		}

		/// <summary>
		/// Tells the element subscribers that the element has (or may have) changed.
		/// </summary>
		protected void ElementChanged()
		{
			if (m_ElementPublisher != null)
				m_ElementPublisher.Send(this, EventArgs.Empty);
		}

		/// <summary>
		/// Drops an element that no longer conforms to the static type (for example after the
		/// handle was connected to another object space or given another type name), and tells the
		/// element subscribers.
		/// </summary>
		protected void CheckType()
		{
			IElement element = m_InternalElement;
			if (element == null || element.UmlType == null)
				return;
			IClassifier staticType;
			try
			{
				staticType = GetStaticUmlType();
			}
			catch (InvalidOperationException)
			{
				// An unknown type name is reported where the type is read, not here.
				return;
			}
			if (staticType != null && !element.UmlType.ConformsTo(staticType))
			{
				m_InternalElement = null;
				ElementChanged();
			}
		}

		public void SubscribeToElement(ISubscriber subscriber)
		{
			if (subscriber == null)
				return;
			if (m_ElementPublisher == null)
				m_ElementPublisher = new Publisher();
			m_ElementPublisher.AddSubscription(subscriber);
		}
		#endregion

		#region Static context
		/// <summary>
		/// Tells the static context subscribers that the type, the type services or the variables
		/// of the handle have changed.
		/// </summary>
		protected virtual void StaticContextChanged()
		{
			BindingDefinitionChanged();
			if (m_StaticContextPublisher != null)
				m_StaticContextPublisher.Send(this, EventArgs.Empty);
		}

		public void SubscribeToStaticContext(ISubscriber subscriber)
		{
			if (subscriber == null)
				return;
			if (m_StaticContextPublisher == null)
				m_StaticContextPublisher = new Publisher();
			m_StaticContextPublisher.AddSubscription(subscriber);
		}

		protected abstract IEcoTypeSystem GetTypeSystem();
		protected abstract IOclTypeService GetOclTypeService();
		protected abstract IOclPsTypeService GetOclPsTypeService();
		protected abstract IActionLanguageTypeService GetActionLanguageTypeService();
		protected abstract IClassifier GetStaticUmlType();

		/// <summary>
		/// The static type of Element, as far as it is known without evaluating anything.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IClassifier StaticUmlType
		{
			get { return GetStaticUmlType(); }
		}

		IEcoTypeSystem IStaticContext.TypeSystem
		{
			get { return GetTypeSystem(); }
		}

		IOclTypeService IStaticContext.OclTypeService
		{
			get { return GetOclTypeService(); }
		}

		IOclPsTypeService IStaticContext.OclPsTypeService
		{
			get { return GetOclPsTypeService(); }
		}

		IActionLanguageTypeService IStaticContext.ActionLanguageTypeService
		{
			get { return GetActionLanguageTypeService(); }
		}

		IExternalVariableList IStaticContext.VariableList
		{
			get { return EffectiveVariables(); }
		}
		#endregion

		#region Variables
		/// <summary>
		/// The OCL variables available to the expressions of this handle. A variable list whose
		/// variables depend on this handle is refused, since that would be circular.
		/// </summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryOCL")]
		[DefaultValue(null)]
		public OclVariables Variables
		{
			get { return m_Variables; }
			set
			{
				if (m_Variables == value)
					return;
				if (value != null && value.LinksToHandle(this))
					throw new Eco.Exceptions.EcoException(HandlesStringRes.sCircularReference);
				if (m_VariablesAdapter != null)
				{
					m_VariablesAdapter.Deactivate();
					m_VariablesAdapter = null;
				}
				m_Variables = value;
				if (m_Variables != null)
				{
					// A change in the list (or in the static context of a variable's handle) is a
					// change of this handle's static context.
					m_VariablesAdapter = new ChangeAdapter(this, ChangeKind.StaticContext);
					((IExternalVariableList)m_Variables.OclVariableCollection).Subscribe(m_VariablesAdapter);
				}
				StaticContextChanged();
			}
		}

		/// <summary>
		/// True when the handle depends on the variable list, directly or through its roots.
		/// </summary>
		public abstract bool UsesVariables(IOclVariables variables);

		/// <summary>
		/// The variables expressions of this handle are evaluated with.
		/// </summary>
		protected virtual IExternalVariableList EffectiveVariables()
		{
			if (Variables == null)
				return null;
			return Variables.OclVariableCollection;
		}

		/// <summary>
		/// The variables of both lists; where a name (ignoring case) is in both, the one of
		/// overrideVars is taken.
		/// </summary>
		protected IExternalVariableList MergeVariables(IExternalVariableList baseVars, OclVariableCollection overrideVars)
		{
			if (baseVars == null || baseVars.Count == 0)
				return overrideVars;
			if (overrideVars == null || overrideVars.Count == 0)
				return baseVars;
			if (baseVars is OclVariableCollection)
				return OclVariableCollection.Merge((OclVariableCollection)baseVars, overrideVars);
			return new MergedVariableList(baseVars, overrideVars);
		}
		#endregion

		#region Enabled
		/// <summary>
		/// When false the handle gives no element and no services.
		/// </summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBehaviour")]
		[DefaultValue(true)]
		public bool Enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				EffectiveEnabledChanged();
			}
		}

		/// <summary>
		/// Enabled, and connected to something active that gives the services.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract bool EffectiveEnabled { get; }

		/// <summary>
		/// Tells the effective enabled subscribers that EffectiveEnabled may have changed.
		/// </summary>
		protected virtual void EffectiveEnabledChanged()
		{
			if (m_EffectiveEnabledPublisher != null)
				m_EffectiveEnabledPublisher.Send(this, EventArgs.Empty);
		}

		public void SubscribeToEffectiveEnabled(ISubscriber subscriber)
		{
			if (subscriber == null)
				return;
			if (m_EffectiveEnabledPublisher == null)
				m_EffectiveEnabledPublisher = new Publisher();
			m_EffectiveEnabledPublisher.AddSubscription(subscriber);
		}

		/// <summary>
		/// Subscribes the subscriber to the active state of whatever this handle gets its
		/// services from (the EcoSpace, or the root handle).
		/// </summary>
		protected abstract void SubscribeToDownstreamActive(ISubscriber subscriber);

		/// <summary>
		/// Drops the subscription to the old downstream active state and subscribes to the
		/// current one; called when the handle is connected elsewhere.
		/// </summary>
		protected void UpdateActiveSubscription()
		{
			if (m_ActiveAdapter != null)
				m_ActiveAdapter.Deactivate();
			m_ActiveAdapter = new ChangeAdapter(this, ChangeKind.EffectiveEnabled);
			SubscribeToDownstreamActive(m_ActiveAdapter);
		}
		#endregion

		#region Properties
		/// <summary>
		/// True when the members of the element type are shown as columns by default.
		/// </summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyAddDefaultProperties")]
		[DefaultValue(true)]
		public bool AddDefaultProperties
		{
			get { return m_AddDefaultProperties; }
			set
			{
				if (m_AddDefaultProperties == value)
					return;
				m_AddDefaultProperties = value;
				BindingDefinitionChanged();
			}
		}

		/// <summary>
		/// A name for the handle in diagnostics; the site name when none is set.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public string RefName
		{
			get
			{
				if (!string.IsNullOrEmpty(m_RefName))
					return m_RefName;
				if (Site != null)
					return Site.Name;
				return GetType().Name;
			}
			set { m_RefName = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected bool IsDisposed { get; set; }
		#endregion

		#region Binding
		private ColumnCollection m_Columns;
		private NestingCollection m_Nestings;
		private bool m_AddDefaultNestings = true;
		private bool m_AddDefaultPropertiesSkipDelayedFetch;
		private bool m_AddDefaultPropertiesSkipDerived;
		private bool m_AddExternalId;
		private bool m_AddSelfColumn;
		private NullRowMode m_NullRowMode = NullRowMode.None;
		private HandleAdapter m_HandleAdapter;
		private bool m_BindingOutOfDate = true;
		private bool m_BindingSetupQueued;

		/// <summary>The handles that have given out a binding list, for EnsureAllBindingLists.</summary>
		private static readonly List<WeakReference> s_BoundHandles = new List<WeakReference>();

		/// <summary>
		/// The columns of the rows of the binding list, in front of the default columns; their
		/// expressions are evaluated on each item of Element.
		/// </summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ColumnCollection Columns
		{
			get
			{
				if (m_Columns == null)
				{
					m_Columns = new ColumnCollection(new ItemStaticContext(this));
					m_Columns.OnChange += BindingDefinitionChanged;
				}
				return m_Columns;
			}
		}

		/// <summary>
		/// The definitions of the rows of nested lists; a nested column names one by NestingName.
		/// </summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryNesting")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NestingCollection Nestings
		{
			get
			{
				if (m_Nestings == null)
				{
					m_Nestings = new NestingCollection(this);
					m_Nestings.OnChange += BindingDefinitionChanged;
				}
				return m_Nestings;
			}
		}

		/// <summary>When true, multi-valued members are shown as nested lists of their items' members.</summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[DefaultValue(true)]
		public bool AddDefaultNestings
		{
			get { return m_AddDefaultNestings; }
			set { SetBindingFlag(ref m_AddDefaultNestings, value); }
		}

		/// <summary>When true, members fetched on demand get no default column.</summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[DefaultValue(false)]
		public bool AddDefaultPropertiesSkipDelayedFetch
		{
			get { return m_AddDefaultPropertiesSkipDelayedFetch; }
			set { SetBindingFlag(ref m_AddDefaultPropertiesSkipDelayedFetch, value); }
		}

		/// <summary>When true, derived members get no default column.</summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[DefaultValue(false)]
		public bool AddDefaultPropertiesSkipDerived
		{
			get { return m_AddDefaultPropertiesSkipDerived; }
			set { SetBindingFlag(ref m_AddDefaultPropertiesSkipDerived, value); }
		}

		/// <summary>When true, the rows have a column with the external id of their object.</summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[DefaultValue(false)]
		public bool AddExternalId
		{
			get { return m_AddExternalId; }
			set { SetBindingFlag(ref m_AddExternalId, value); }
		}

		/// <summary>When true, the rows have a column "self" with their element.</summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[DefaultValue(false)]
		public bool AddSelfColumn
		{
			get { return m_AddSelfColumn; }
			set { SetBindingFlag(ref m_AddSelfColumn, value); }
		}

		/// <summary>Whether, and where, the binding list has a row that stands for null.</summary>
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[DefaultValue(NullRowMode.None)]
		public NullRowMode NullRowMode
		{
			get { return m_NullRowMode; }
			set
			{
				if (m_NullRowMode == value)
					return;
				m_NullRowMode = value;
				BindingDefinitionChanged();
			}
		}

		private void SetBindingFlag(ref bool field, bool value)
		{
			if (field == value)
				return;
			field = value;
			BindingDefinitionChanged();
		}

		private void BindingDefinitionChanged(object sender, EventArgs e)
		{
			BindingDefinitionChanged();
		}

		/// <summary>
		/// The columns of the binding list are rebuilt when the list is next asked for, or from
		/// the display queue when a list has been given out.
		/// </summary>
		private void BindingDefinitionChanged()
		{
			m_BindingOutOfDate = true;
			if (m_HandleAdapter == null || m_BindingSetupQueued)
				return;
			m_BindingSetupQueued = true;
			new DisplayQueueThis(QueuedBindingSetup);
		}

		private void QueuedBindingSetup()
		{
			m_BindingSetupQueued = false;
			if (m_BindingOutOfDate && !IsDisposed)
				SetupBinding();
		}

		/// <summary>
		/// Adds a column for each member the handle shows by default that no column names yet (the
		/// designer's "Create default columns").
		/// </summary>
		public void CreateDefaultColumns()
		{
			ITypedList list = ((IListSource)this).GetList() as ITypedList;
			if (list == null)
				return;
			foreach (PropertyDescriptor property in list.GetItemProperties(null))
				if (Columns[property.Name] == null)
					Columns.Add(new Column { Name = property.Name, Expression = property.Name });
		}

		private void SetupBinding()
		{
			m_BindingOutOfDate = false;
			m_HandleAdapter.SetupProperties(m_Columns, AddDefaultProperties, AddDefaultPropertiesSkipDelayedFetch,
				AddDefaultNestings, AddExternalId, AddSelfColumn, MemberVisibility.AllMembers, m_Nestings, DesignMode,
				NullRowMode, false, false, FilterMode.None, AddDefaultPropertiesSkipDerived);
		}

		private HandleAdapter Adapter
		{
			get
			{
				if (m_HandleAdapter == null)
				{
					m_HandleAdapter = new HandleAdapter(this);
					lock (s_BoundHandles)
						s_BoundHandles.Add(new WeakReference(this));
				}
				if (m_BindingOutOfDate)
					SetupBinding();
				return m_HandleAdapter;
			}
		}

		/// <summary>
		/// The rows of the handle for data binding: one rendered tuple per item of Element (or one
		/// for a single element) with the columns of Columns and the default columns.
		/// </summary>
		public IList GetList()
		{
			return Adapter.List;
		}

		private FilterMode m_FilterMode = FilterMode.None;
		private Predicate<object> m_FilterPredicateCallback;

		/// <summary>With a mode other than None the rows are filtered by FilterPredicateCallback each time the list is built.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FilterMode FilterMode {
			get { return m_FilterMode; }
			set { m_FilterMode = value; ApplyFilter(); }
		}

		/// <summary>Called with each row (a RenderedTuple); false leaves the row out.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Predicate<object> FilterPredicateCallback {
			get { return m_FilterPredicateCallback; }
			set { m_FilterPredicateCallback = value; ApplyFilter(); }
		}

		private void ApplyFilter() {
			RenderedList list = GetList() as RenderedList;
			if (list != null)
				list.Filter = m_FilterMode == FilterMode.None ? null : m_FilterPredicateCallback;
		}

		bool IListSource.ContainsListCollection
		{
			get { return false; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList List
		{
			get { return GetList(); }
		}

		/// <summary>The rows of the binding list, so WPF lists take the handle as their ItemsSource.</summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetList().GetEnumerator();
		}

		/// <summary>The row (RenderedTuple) of the binding list that shows element; null when no row does.</summary>
		public object RenderElement(IElement element)
		{
			foreach (object row in List)
			{
				RenderedTuple tuple = row as RenderedTuple;
				if (tuple != null && element != null && tuple.Element != null && element.IsEqual(tuple.Element))
					return tuple;
			}
			return null;
		}

		/// <summary>Brings the binding list up to date now instead of at the next display.</summary>
		public void EnsureBindingList()
		{
			Adapter.EnsureCurrent();
		}

		/// <summary>Brings the binding lists of all handles up to date (a UI calls it when idle).</summary>
		public static void EnsureAllBindingLists()
		{
			List<ElementHandle> handles = new List<ElementHandle>();
			lock (s_BoundHandles)
			{
				for (int i = s_BoundHandles.Count - 1; i >= 0; i--)
				{
					ElementHandle handle = s_BoundHandles[i].Target as ElementHandle;
					if (handle == null || handle.IsDisposed)
						s_BoundHandles.RemoveAt(i);
					else
						handles.Insert(0, handle);
				}
			}
			foreach (ElementHandle handle in handles)
				handle.EnsureBindingList();
		}

		/// <summary>
		/// The value of the column in the row at index of the binding list; defaultValue when there
		/// is no such row or column, or the value is null.
		/// </summary>
		public object GetRenderedValueDefaultOnNull(int index, string columnName, object defaultValue)
		{
			IList list = GetList();
			if (index < 0 || index >= list.Count)
				return defaultValue;
			RenderedTuple tuple = list[index] as RenderedTuple;
			RenderedTupleProperty property = tuple == null ? null : tuple.GetProperty(columnName);
			if (property == null || property.Element == null)
				return defaultValue;
			return property.GetValue() ?? defaultValue;
		}
		#endregion

		#region Services
		protected abstract object GetEcoService(Type serviceType);
		protected abstract T GetEcoService<T>(object key) where T : class;

		protected T GetEcoService<T>() where T : class
		{
			return GetEcoService(typeof(T)) as T;
		}

		public abstract void RegisterEcoService<T>(T service) where T : class;
		public abstract void RegisterEcoService<T>(object key, T service) where T : class;

		object IEcoServiceProvider.GetEcoService(Type serviceType)
		{
			return GetEcoService(serviceType);
		}

		T IEcoServiceProvider.GetEcoService<T>()
		{
			return GetEcoService<T>();
		}

		T IEcoServiceProvider.GetEcoService<T>(object key)
		{
			return GetEcoService<T>(key);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					IsDisposed = true;
					DisplayQueue.RemoveAllWithOwner(this);
					if (m_HandleAdapter != null)
						DisplayQueue.RemoveAllWithOwner(m_HandleAdapter);
					if (m_ActiveAdapter != null)
					{
						m_ActiveAdapter.Deactivate();
						m_ActiveAdapter = null;
					}
					if (m_VariablesAdapter != null)
					{
						m_VariablesAdapter.Deactivate();
						m_VariablesAdapter = null;
					}
					m_InternalElement = null;
					if (m_ElementPublisher != null)
						m_ElementPublisher.CleanForFree();
					if (m_StaticContextPublisher != null)
						m_StaticContextPublisher.CleanForFree();
					if (m_EffectiveEnabledPublisher != null)
						m_EffectiveEnabledPublisher.CleanForFree();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private enum ChangeKind { EffectiveEnabled, StaticContext }

		/// <summary>
		/// Forwards a change of something the handle depends on to the handle.
		/// </summary>
		private sealed class ChangeAdapter : SubscriberAdapterBase
		{
			private readonly ChangeKind m_Kind;

			public ChangeAdapter(ElementHandle handle, ChangeKind kind)
				: base(handle)
			{
				m_Kind = kind;
			}

			protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
			{
				ElementHandle handle = (ElementHandle)actualSubscriber;
				if (m_Kind == ChangeKind.EffectiveEnabled)
					handle.EffectiveEnabledChanged();
				else
					handle.StaticContextChanged();
			}
		}

		/// <summary>
		/// The variables of a base list and of an override list, read through; a base variable is
		/// hidden by an override variable of the same name, ignoring case.
		/// </summary>
		private sealed class MergedVariableList : IExternalVariableList
		{
			private readonly ArrayList m_Variables = new ArrayList();
			private readonly IExternalVariableList m_BaseVars;
			private readonly IExternalVariableList m_OverrideVars;

			public MergedVariableList(IExternalVariableList baseVars, IExternalVariableList overrideVars)
			{
				m_BaseVars = baseVars;
				m_OverrideVars = overrideVars;
				for (int i = 0; i < baseVars.Count; i++)
				{
					IExternalVariable v = baseVars[i];
					if (!Overridden(v.Name))
						m_Variables.Add(v);
				}
				for (int i = 0; i < overrideVars.Count; i++)
					m_Variables.Add(overrideVars[i]);
			}

			private bool Overridden(string name)
			{
				for (int i = 0; i < m_OverrideVars.Count; i++)
					if (Eco.Support.EcoSupport.CaseIndependentEqual(name, m_OverrideVars[i].Name))
						return true;
				return false;
			}

			public int Count
			{
				get { return m_Variables.Count; }
			}

			public IExternalVariable this[int index]
			{
				get { return (IExternalVariable)m_Variables[index]; }
			}

			public IExternalVariable this[string name]
			{
				get
				{
					foreach (IExternalVariable v in m_Variables)
						if (v.Name == name)
							return v;
					return null;
				}
			}

			public IEnumerator<IExternalVariable> GetEnumerator()
			{
				return new List<IExternalVariable>(((ArrayList)m_Variables.Clone()).Cast<IExternalVariable>()).GetEnumerator();
			}

			public void Subscribe(ISubscriber subscriber)
			{
				m_BaseVars.Subscribe(subscriber);
				m_OverrideVars.Subscribe(subscriber);
			}
		}
	}
}
