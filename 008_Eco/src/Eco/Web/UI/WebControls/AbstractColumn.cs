using System.Web.UI;
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using Eco.Handles;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Web.UI.WebControls
{
	#region class AbstractColumn

	/// <summary>
	/// Base class used to define columns in a EcoDataSource.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter)),
	AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Medium),
    DefaultPropertyAttribute("HeaderText")
    ]
    public abstract class AbstractColumn : IStateManager, IColumn
	{
		#region Internal events
		/// <summary>
		/// Raised on every effective property change; the owning collection subscribes to forward
		/// it as ColumnsChanged.
		/// </summary>
		internal event EventHandler ColumnChanged;
		#endregion

		#region Class methods

		protected abstract AbstractColumn CreateColumn();
			
		#endregion

		#region Private variables

		/// <summary>
		/// All column settings live in this state bag so they survive postbacks through view state.
		/// </summary>
		StateBag m_Statebag = new StateBag();
		bool m_TrackViewState;
		private EcoDataSourceColumnCollection m_Owner;

		#endregion

		#region Constructors

		protected AbstractColumn()
		{
		}

		#endregion

		#region Public properties

		#region Name

		/// <summary>
		/// Used by the DataGrid, ExpressionEditor. Otherwise its
		/// is meaningless.
		/// </summary>
		/// <value>
		/// Column name is the same as the name of the underlying component it represents.
		/// </value>
		[DefaultValue("")]
		public string Name
		{
			get 
			{
				// An unset name reads as an empty string, never null.
				object name = ViewState["Name"];
				if(name != null)
					return (string) name;
				else
					return "";
			}
			set
			{
				// Setting the current value is a no-op, so validation and the change event run
				// only on a real change.
				if(Name != value)
				{
					NameValidator.AssertNameIsValid(value);
					// A name already used in the owning collection throws before it is stored; the
					// check compares names case-independently.
					CheckUniqueName(value);
					ViewState["Name"] = value;
					OnColumnChanged();
				}
			}
		}

		#endregion

		#region bool IsReadOnly

		/// <summary>
		/// Get or set wheter the column has values that can or can not
		/// be assigned to.
		/// </summary>
		/// <remarks>
		/// Overrides the Attribute.IsReadOnly property.
		/// Used as input only. Which Columns are currently read-only is decided by
		/// QueryHandle.CreateHandleGraphWithEnabledColumns(StringCollection columnNames).
		/// </remarks>
		[DefaultValue(false)]
		public bool IsReadOnly
		{
			get 
			{
				object isReadOnly = ViewState["IsReadOnly"];
				if(isReadOnly != null)
					return (bool) isReadOnly;
				else
					return false;
			}
			set
			{
				if(value != IsReadOnly)
				{
					ViewState["IsReadOnly"] = value;
					OnColumnChanged();
				}
			}
		}

		#endregion

        #region bool AsExternalId

        /// <summary>
        /// Indicates that this column represents an external id.
        /// The column will be typed as a StringValue instead of AbstractUmlValue.
        /// </summary>
        /// <remarks>
        /// Overrides the Attribute.AsExternalId property.
        /// Used as input only. Which Columns are currently read-only is decided by
        /// QueryHandle.CreateHandleGraphWithEnabledColumns(StringCollection columnNames).
        /// </remarks>
        [DefaultValue(false)]
        public bool AsExternalId
        {
            get
            {
                object asExternalId = ViewState["AsExternalId"];
                if (asExternalId != null)
                    return (bool)asExternalId;
                else
                    return false;
            }
            set
            {
                if (value != AsExternalId)
                {
                    ViewState["AsExternalId"] = value;
                    OnColumnChanged();
                }
            }
        }

        #endregion

        #region string NestingName

        /// <summary>
        /// The name of the with-statement that opens the
        /// nesting this column will be a member of.
        /// Overrides the Attribute.NestingName property.
        /// </summary>
        [DefaultValue("")]
		public string NestingName
		{
			get 
			{
				object nestingName = ViewState["NestingName"];
				if(nestingName != null)
					return (string) nestingName;
				else
					return string.Empty;
			}
			set
			{
				if(value != NestingName)
				{
					ViewState["NestingName"] = value;
					OnColumnChanged();
				}
			}
		}

		#endregion

		#region bool Nested

		/// <summary>
		/// True if this column represented a nesting with arguments.
		/// </summary>
		[DefaultValue(false)]
		public bool Nested
		{
			get 
			{
				object nested = ViewState["Nested"];
				if(nested != null)
					return (bool) nested;
				else
					return false;
			}
			set
			{
				if(value != Nested)
				{
					ViewState["Nested"] = value;
					OnColumnChanged();
				}
			}
		}

		#endregion

		/// <summary>
		/// Gets or sets the OCL expression.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract string Expression { get; set; }

		/// <summary>
		/// The string representation of to null values for this column
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract string NullElementRepresentation { get; set; }

		/// <summary>
		/// Event derived value don't have an OCL value
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract bool EventDerivedValue { get; set; }

		/// <summary>
		/// Determines if the SC control is tracking viewstate information 
		/// for its elements.
		/// </summary>
		protected bool IsTrackingViewState
		{
			get { return m_TrackViewState; }
		}

		/// <summary>
		/// Gets the view state collection for the column.
		/// </summary>
		protected StateBag ViewState
		{
			get { return m_Statebag; }
		}

		#endregion
		
		#region Protected methods

		/// <summary>
		/// Recreates this column and sets all properties.
		/// Used by EcoDataSource
		/// </summary>
		protected internal AbstractColumn CloneColumn()
		{
			AbstractColumn clonedColumn = CreateColumn();
			CopyProperties(clonedColumn);

			return clonedColumn;
		}

		/// <summary>
		/// Used by CloneColumn to create a separate copy of this column.
		/// </summary>
		protected virtual void CopyProperties(AbstractColumn newColumn)
		{
			// Name is copied first, while the new column has no owner, so the unique-name check is
			// skipped for the copy.
			newColumn.Name = Name;
			newColumn.NestingName = NestingName;
			newColumn.Nested = Nested;
			newColumn.IsReadOnly = IsReadOnly;
			newColumn.AsExternalId = AsExternalId;
		}

		/// <summary>
		/// Restores view-state information from a previous page request 
		/// that was saved by the SaveViewState method.
		/// </summary>
		protected virtual void LoadViewState(object savedState)
		{
			// A null saved state leaves the bag's current values untouched.
			if (savedState != null)
				((IStateManager)ViewState).LoadViewState(savedState);
		}

		/// <summary>
		/// Raises the ColumnChanged event.
		/// </summary>
		protected virtual void OnColumnChanged()
		{
			if(ColumnChanged != null) ColumnChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Saves any state that was modified after the TrackViewState method 
		/// was invoked.
		/// </summary>
		protected virtual object SaveViewState()
		{
			return ((IStateManager)ViewState).SaveViewState();
		}

		/// <summary>
		/// Indicates that the page needs to be regenerated.
		/// </summary>
		internal void SetDirty()
		{
			// Marks every entry dirty so the whole state is saved in view state, not only changes
			// after tracking began.
			m_Statebag.SetDirty(true);
		}

		void IStateManager.LoadViewState(object state)
		{
			LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			TrackViewState();
		}

		/// <summary>
		/// "Name"
		/// </summary>
		public override string ToString()
		{
			string name = Name.Trim();
			// Falls back to the type name so an unnamed or whitespace-named column still shows
			// readable text.
			if(string.IsNullOrEmpty(name)) return GetType().Name;
			return name;
		}

		/// <summary>
		/// Saves any state that was modified after the TrackViewState method
		/// was invoked
		/// </summary>
		protected virtual void TrackViewState()
		{
			m_TrackViewState = true;
			((IStateManager)ViewState).TrackViewState();
		}

		/// <summary>
		/// A column is event derived if it doesn't represent an OCL expression.
		/// </summary>
		bool IColumn.IsEventDerived
		{
			get {return EventDerivedValue; }
		}

		/// <summary>
		/// Default, not supported
		/// </summary>
		[Browsable(false)]
		public virtual string TypeName
		{
			get { return "n/a"; }
			set {}
		}

		bool IColumn.IsNested
		{
			get { return Nested; }
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return IsTrackingViewState; }
		}

		private void CheckUniqueName(string name)
		{
			// Columns not yet in a collection cannot clash, so any valid name is accepted.
			if (Owner == null)
				return;

			if (!Owner.NameIsUnique(name))
				throw new InvalidOperationException(HandlesStringRes.sNameNotUnique(name));
		}

		#endregion

		public void DesignerUpdateOwner(System.Collections.IList columnCollection)
		{
			Owner = (columnCollection as EcoDataSourceColumnCollection);
		}

		internal EcoDataSourceColumnCollection Owner
		{
			get { return m_Owner; }
			set
			{
				// A column may belong to only one collection; moving it to another throws, while
				// setting the same owner again is allowed.
				if (m_Owner != null && m_Owner != value)
					throw new NotSupportedException();

				m_Owner = value;
			}
		}

		/// <summary>
		/// Currently not supported.
		/// </summary>
		public string GetAsDataTransferJson()
		{
			return "";
		}
	}

	#endregion

	#region class OclColumn

	/// <summary>
	/// A column using OCL
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Medium)]
	public sealed class OclColumn : AbstractColumn, IHasEditableExpression, IStaticContext
	{
		#region IHasEditableExpression Members

		[Editor("Eco.Handles.Design.OclEditorWakeup, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c",
	typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Expression
		{
			get 
			{
				object oclText = ViewState["Expression"];
				if(oclText != null)
					return (string) oclText;
				else
					return string.Empty;
			}
			set
			{
				if(value != Expression)
				{
					ViewState["Expression"] = value;
					OnColumnChanged();
				}
			}
		}

		[DefaultValue("<Null>")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string NullElementRepresentation
		{
			get
			{
				object nullElementRepresentation = ViewState["NullElementRepresentation"];
				if(nullElementRepresentation != null)
					return (string) nullElementRepresentation;
				else
					return "<Null>";
			}
			set
			{
				if(value != NullElementRepresentation)
				{
					ViewState["NullElementRepresentation"] = value;
					OnColumnChanged();
				}
			}
		}

		#endregion

		/// <summary>
		/// OCL columns are not event derived.
		/// </summary>
		public override bool EventDerivedValue
		{
			get { return false; }
			set { }
		}

		protected override void CopyProperties(AbstractColumn newColumn)
		{
			((OclColumn) newColumn).Expression = Expression;
			((OclColumn) newColumn).NullElementRepresentation = NullElementRepresentation;
			base.CopyProperties(newColumn);
		}

		protected override AbstractColumn CreateColumn()
		{
			return new OclColumn();
		}

		#region IStaticContext

		IEcoTypeSystem IStaticContext.TypeSystem
		{
			get
			{
				// The type-system members defer to the owning collection's context, so they need
				// Owner set first.
				return Owner.StaticContext.TypeSystem;
			}
		}

		IOclTypeService IStaticContext.OclTypeService
		{
			get
			{
				return Owner.StaticContext.OclTypeService;
			}
		}

		IOclPsTypeService IStaticContext.OclPsTypeService
		{
			get
			{
				return Owner.StaticContext.OclPsTypeService;
			}
		}

		IActionLanguageTypeService IStaticContext.ActionLanguageTypeService
		{
			get
			{
				return Owner.StaticContext.ActionLanguageTypeService;
			}
		}

		IExternalVariableList IStaticContext.VariableList
		{
			get
			{
				return Owner.StaticContext.VariableList;
			}
		}

		IClassifier IStaticContext.StaticUmlType
		{
			get
			{
				IClassifier result = Owner.StaticContext.StaticUmlType;
				// A collection context is narrowed to its element type, so expressions are written
				// against one element.
				if(result is ICollectionType) result = (result as ICollectionType).ElementType;
				return result;
			}
		}

		IStaticContext IHasEditableExpression.StaticContext
		{
			get
			{
				// The column acts as its own static context only once it belongs to a collection.
				if(Owner != null) return this;

                throw new InvalidOperationException(Eco.Handles.HandlesStringRes.sOwnerNotSet);
			}
		}

		ExpressionKind IHasEditableExpression.ExpressionKind => ExpressionKind.Expression;

        IClassifier IHasEditableExpression.ExpectedType => null;

        #endregion
    }

	#endregion

	#region class EventDerivedColumn

	public sealed class EventDerivedColumn : AbstractColumn, IHasTypeSystem
	{
		#region Public properties

		/// <summary>
		/// Event derived columns have no expression.
		/// </summary>
		override public string Expression
		{
			get	{ return "'n/a'";	}
			set	{}
		}

		override public string NullElementRepresentation
		{
			get { return "'n/a'"; }
			set { }
		}

		override public bool EventDerivedValue
		{
			get { return true; }
			set {}
		}

		[Editor("Eco.Handles.Design.AnyTypeNameSelectorEditor, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c",
	typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Browsable(true)]
		public override string TypeName
		{
			get
			{
				object typeName = ViewState["TypeName"];
				if (typeName != null)
					return (string)typeName;
				else
					return string.Empty;
			}
			set
			{
				if (value != TypeName)
				{
					ViewState["TypeName"] = value;
					OnColumnChanged();
				}
			}
		}

        #endregion

		protected override void CopyProperties(AbstractColumn newColumn)
		{
			((EventDerivedColumn) newColumn).TypeName = TypeName;
			base.CopyProperties(newColumn);
		}

		protected override AbstractColumn CreateColumn()
		{
			return new EventDerivedColumn();
		}

		IEcoTypeSystem IHasTypeSystem.TypeSystem
		{
			get
			{
				// Fails with distinct errors when the owner or its context is missing; IsHookedUp
				// lets callers test this first.
				if(Owner == null) throw new InvalidOperationException(Eco.Handles.HandlesStringRes.sOwnerNotSet);
				if(Owner.StaticContext == null) throw new InvalidOperationException(Eco.Handles.HandlesStringRes.sRootContextNotSet);
				return Owner.StaticContext.TypeSystem;
			}
		}

		bool IHasTypeSystem.IsHookedUp
		{
			get { return (Owner != null) && (Owner.StaticContext != null) && (Owner.StaticContext.TypeSystem != null); }
		}
	}
	#endregion
}
