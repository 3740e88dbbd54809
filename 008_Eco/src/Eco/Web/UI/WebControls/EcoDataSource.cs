namespace Eco.Web.UI.WebControls
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.Configuration;
	using Eco.UmlRt;
	using Eco.Web.UI;
	using Eco.ObjectRepresentation;
	using Eco.Services;
	using Eco.Handles;
	using System.Security.Permissions;
	using Eco.Persistence;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using Eco.Globalization;
	using System.Drawing.Design;

	/// <summary>
	/// Summary description for EcoDataSource.
	/// </summary>
	[
	AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Medium),
	ParseChildren(true),
	PersistChildren(false),
	DefaultProperty("Expression"),
	DefaultEvent("Selecting"),
	System.Drawing.ToolboxBitmap(typeof(EcoDataSource)),
	Designer("Eco.Web.Design.EcoDataSourceDesigner, Eco.Web.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c"),
	LocalizableCategory(typeof(EcoDataSource), "ComponentCategoryWeb")
	]
	public class EcoDataSource : DataSourceControl , IHasEditableExpression, IHasSecondEditableExpression, IHasTypeSystem
	{
		/// <summary>
		/// Name of default view. It has no real meaning in Systemmodeler (ecodatasourcecontrol)
		/// </summary>
		public const string DefaultViewName = "DefaultView";

		/// <summary>
		/// Name of default expandercolumn.
		/// </summary>
		public const string KeyColumnName = "ExternalId";
		/// <summary>
		/// A plain field, not in view state, so its value comes from markup or code on each
		/// request.
		/// </summary>
		private bool m_ManualUpdate;

		EcoDataSourceView m_View;
		/// <summary>
		/// Created on first access and cached, so every property, event and column call below goes
		/// through this one view. If view state is already being tracked, the new view starts
		/// tracking at once so its changes reach SaveViewState. Without that, values set after
		/// TrackViewState would be lost on postback.
		/// </summary>
		EcoDataSourceView View
		{
			get
			{
				if (null == m_View)
				{
					m_View = new EcoDataSourceView(this, DefaultViewName, Context);
					if (IsTrackingViewState)
						((IStateManager)m_View).TrackViewState();
				}

				return m_View;
			}
		}

		/// <summary>
		/// Lets the view state overrides check for a view without the View getter creating one just
		/// to save or track empty state.
		/// </summary>
		internal bool HasView
		{
			get { return m_View != null; }
		}
		internal bool IsDesignTime
		{
			get { return DesignMode; }
		}

		#region Logic

		/// <summary>
		/// A plain field, unlike RootExternalId, so it is not kept in view state. It has to be set
		/// again on each request.
		/// </summary>
		private UmlRt.IClass m_RootExternalIdClass = null;

		[Browsable(false)]
		public System.ComponentModel.ITypedList TypedList
		{
			get { return View.TypedList; }
		}
		/// <summary>
		/// EcoSpace expression used to retrieve selection
		/// </summary>
		[DefaultValue("")]
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryOCL)]
		[LocalizableDescription(typeof(WebStringRes), "sPropertyExpression")]
		[Editor("Eco.Handles.Design.OclEditorWakeup, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(UITypeEditor))]
		public string Expression
		{
			// Like the other forwarded properties, this creates the view on first use. The value
			// is persisted, if at all, through the view's own state, which is saved as the second
			// half of the Pair.
			get { return View.Expression; }
			set { View.Expression = value; }
		}


		/// <summary>
		/// Expression to show for ExternalId of given RootObject
		/// </summary>
		[DefaultValue("")]
		[Browsable(false)]
		public string RootExternalId
		{
			// Kept in view state so it survives postbacks. Unset reads as an empty string.
			get
			{
				object val = ViewState["RootExternalId"];
				if (val != null) return (string)val; else return string.Empty;
			}
			set
			{
				ViewState["RootExternalId"] = value;
			}
		}

		/// <summary>
		/// ClassType to Expand RootExternalId from
		/// </summary>
		[Browsable(false)]
		public UmlRt.IClass RootExternalIdClass
		{
			get { return m_RootExternalIdClass; }
			set { m_RootExternalIdClass = value; }
		}


		public event DeriveEventHandler DeriveValue
		{
			// Subscribing to any forwarded event creates the view. The handlers live on the view,
			// not on this control.
			add	{ View.DeriveValue += value; }
			remove { View.DeriveValue -= value; }
		}
		public event ReverseDeriveEventHandler ReverseDeriveValue
		{
			add { View.ReverseDeriveValue += value; }
			remove { View.ReverseDeriveValue -= value; }
		}
		[DefaultValue("")]
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryOCL)]
		[LocalizableDescription(typeof(WebStringRes), "sPropertyPsExpression")]
		[Editor("Eco.Handles.Design.SecondOclEditorWakeup, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(UITypeEditor))]



		public string PsExpression
		{
			get { return View.PsExpression; }
			set { View.PsExpression = value; }
		}
		/// <summary>
		/// Maximum number of objects to return. -1 = no limitation
		/// </summary>
		[DefaultValue(-1)]
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryOCL)]
		[LocalizableDescription(typeof(WebStringRes), "sPropertyPsMaxAnswers")]
		public int PsMaxAnswers
		{
			get { return View.PsMaxAnswers; }
			set { View.PsMaxAnswers = value; }
		}
		/// <summary>
		/// Offset in result set.
		/// </summary>
		[DefaultValue(0)]
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryOCL)]
		[LocalizableDescription(typeof(WebStringRes), "sPropertyPsOffset")]
		public int PsOffset
		{
			get { return View.PsOffset; }
			set { View.PsOffset = value; }
		}

		/// <summary>
		/// If properties in the list not are mentioned as columns they are added as default behaviour.
		/// self. will be added in front of properties.
		/// if the context is a set then all columns will be flattended into 1 ROW with list of 
		///		Objects. When a flatten set is databound into a grid you can have propertysubstitution called _Columnname
		///		which will expose a comma separated list of the set columns.
		/// </summary>
		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryPresentation),
		LocalizableDescription(typeof(WebStringRes), "sPropertyAddDefaultProperties"),
		DefaultValue(true)
		] 
		public bool AddDefaultProperties
		{
			get { return View.AddDefaultProperties; }
			set { View.AddDefaultProperties = value; }
		}

		/// <summary>
		/// Implicit conversion of null to emptystring in getter
		/// </summary>
		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryPresentation),
		LocalizableDescription(typeof(WebStringRes), "sTranslateNullToEmptyString"),
		DefaultValue(true)
		] 
		public bool TranslateNullToEmptyString
		{
			get { return View.TranslateNullToEmptyString; }
			set { View.TranslateNullToEmptyString = value; }
		}


		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryPresentation),
		LocalizableDescription(typeof(WebStringRes), "sFIXME"),
		DefaultValue(true)
		] 
		public bool ValidateRowOnInsert
		{
			get { return View.ValidateRowOnInsert; }
			set { View.ValidateRowOnInsert = value; }
		}

		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryPresentation),
		LocalizableDescription(typeof(WebStringRes), "sFIXME"),
		DefaultValue(true)
		] 
		public bool ValidateRowOnUpdate
		{
			get { return View.ValidateRowOnUpdate; }
			set { View.ValidateRowOnUpdate = value; }
		}

		/// <summary>
		/// Set to Delete or DeleteMembers to cause Delete events be automatically raised 
		/// </summary>
		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryBehaviour),
		LocalizableDescription(typeof(WebStringRes), "sPropertyDeleteMode"),
		DefaultValue(DeleteMode.Delete)
		] 
		public DeleteMode DeleteMode
		{
			get { return View.DeleteMode; }
			set { View.DeleteMode=value; }
		}

		/// <summary>
		/// Set to NewObject or NewTransient to cause Insert events be automatically raised.
		/// Events are raised both for clients and server.
		/// </summary>
		/// <seealso cref="Eco.Web.UI.WebControls.InsertMode"/>
		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryBehaviour),
		LocalizableDescription(typeof(WebStringRes), "sPropertyInsertMode"),
		DefaultValue(InsertMode.AddNew)
		] 
		public InsertMode InsertMode
		{
			get { return View.InsertMode; }
			set { View.InsertMode = value; }
		}


		/// <summary>
		/// Adds naked ExternalId to all structural features
		/// </summary>
		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryPresentation),
		LocalizableDescription(typeof(WebStringRes), "sPropertyAddExternalId"),
		DefaultValue(true)
		] 
		public bool AddExternalId
		{
			get { return View.AddExternalId; }
			set { View.AddExternalId = value; }
		}

		/// <summary>
		/// If CreateDefaultColumns is called without columns being defined then visibility specifies how primitive and association with cardinality 1 is displayed.
		/// Only visible atributes (and collections when public) are displayed if visibility=PublicType
		/// Visibilitys that are more restrictive are not updated by Insert/Update if unchanged.
		/// </summary>
		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryPresentation),
		LocalizableDescription(typeof(WebStringRes), "sPropertyMemberVisibility"),
		DefaultValue(MemberVisibility.PublicOnly)
		]
		public MemberVisibility MemberVisibility
		{
			get { return View.MemberVisibility; }
			set { View.MemberVisibility = value; }
		}


		/// <summary>
		/// How to deal with rows in set where the instance is null. Public = null, hide= removed, throw=exception(default)
		/// </summary>
		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryPresentation),
		LocalizableDescription(typeof(WebStringRes), "sPropertyNullRowMode"),
		DefaultValue(NullRowMode.WithNulls)
		]
		public NullRowMode NullRowMode
		{
			get { return View.NullRowMode; }
			set { View.NullRowMode = value; }
		}

		[DefaultValue(true)]
		public bool SupportSorting
		{
			get { return View.SupportSorting; }
			set { View.SupportSorting = value; }
		}


		/// <summary>
		/// Database may return rows "randomly" order without sort expression. For consitency EcoDataSource will always sort on key if nothing else exists.
		/// </summary>
		[DefaultValue(true)]
		public bool SortOnExternalIdWhenNoExplicitSort
		{
			get { return _SortOnExternalIdWhenNoExplicitSort; }
			set { _SortOnExternalIdWhenNoExplicitSort = value; }
		}
		/// <summary>
		/// Held on the control rather than the view, so it is not part of the view's saved state.
		/// </summary>
		bool _SortOnExternalIdWhenNoExplicitSort = true;


		/// <summary>
		/// Columns defines the gets presented as columns
		/// </summary>
		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryPresentation),
		LocalizableDescription(typeof(WebStringRes), "sPropertyColumns"),
		MergableProperty(false),
		PersistenceMode(PersistenceMode.InnerProperty)
		] 
		public EcoDataSourceColumnCollection Columns
		{
			get { return View.Columns; }
		}

		/// <summary>
		/// Fired when selecting
		/// </summary>
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryData),LocalizableDescription(typeof(WebStringRes), WebStringRes.sEventSelecting)]
		public event EcoDataSourceSelectingEventHandler Selecting
		{
			add { View.Selecting+= value; }
			remove { View.Selecting -= value; }
		}

		/// <summary>
		/// Fired after selecting
		/// </summary>
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryData), LocalizableDescription(typeof(WebStringRes), WebStringRes.sEventSelected)]
		public event EcoDataSourceStatusEventHandler Selected
		{
			add { View.Selected+= value; }
			remove { View.Selected -= value; }
		}

		/// <summary>
		/// Fired before deleting
		/// </summary>
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryData), LocalizableDescription(typeof(WebStringRes), WebStringRes.sEventDeleting)]
		public event EcoDataSourceObjectEventHandler Deleting
		{
			add { View.Deleting+= value; }
			remove { View.Deleting -= value; }
		}

		/// <summary>
		/// Fired after deleting
		/// </summary>
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryData), LocalizableDescription(typeof(WebStringRes), WebStringRes.sEventDeleted)]
		public event EcoDataSourceStatusEventHandler Deleted
		{
			add { View.Deleted+= value; }
			remove { View.Deleted -= value; }
		}
		/// <summary>
		/// Fired before checking for validity
		/// </summary>
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryData), LocalizableDescription(typeof(WebStringRes), WebStringRes.sEventValidatingRow)]
		public event EcoDataSourceObjectEventHandler ValidatingRow
		{
			add { View.ValidatingRow+= value; }
			remove { View.ValidatingRow -= value; }
		}


		/// <summary>
		/// Fired before x field (for each collection of x) is updated, and on the server side before Api.Update is called
		/// </summary>
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryData), LocalizableDescription(typeof(WebStringRes), WebStringRes.sEventUpdating)]
		public event EcoDataSourceObjectEventHandler Updating
		{
			add { View.Updating+= value; }
			remove { View.Updating -= value; }
		}

		/// <summary>
		/// Fired after x field (for each collection of x) is updated, and on the server side after Api.Update is called
		/// </summary>
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryData), LocalizableDescription(typeof(WebStringRes), WebStringRes.sEventUpdated)]
		public event EcoDataSourceStatusEventHandler Updated
		{
			add { View.Updated+= value; }
			remove { View.Updated -= value; }
		}

		/// <summary>
		/// Fired when inserting
		/// </summary>
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryData), LocalizableDescription(typeof(WebStringRes), WebStringRes.sEventInserting)]
		public event EcoDataSourceInsertingEventHandler Inserting
		{
			add { View.Inserting+= value; }
			remove { View.Inserting -= value; }
		}

		/// <summary>
		/// Fired after inserting
		/// </summary>
		[LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryData), LocalizableDescription(typeof(WebStringRes), WebStringRes.sEventInserted)]
		public event EcoDataSourceStatusEventHandler Inserted
		{
			add { View.Inserted+= value; }
			remove { View.Inserted -= value; }
		}

		/// <summary>
		/// OCL parameters
		/// </summary>
		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryOCL),
		LocalizableDescription(typeof(WebStringRes), WebStringRes.sPropertyParameters),
		MergableProperty(false),
		PersistenceMode(PersistenceMode.InnerProperty),
		Editor("System.Web.UI.Design.WebControls.ParameterCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))
		]
		public ParameterCollection Parameters
		{
			get { return View.Parameters; }
		}

		internal IExternalVariableList OclVariablesForOclParameters
		{
			get { return View.OclVariablesForOclParameters; }
		}

		Eco.UmlRt.IClassifier IHasEditableExpression.ExpectedType
		{
			get { return null; }
		}

		ExpressionKind IHasEditableExpression.ExpressionKind
		{
			get { return ExpressionKind.Selection; }
		}

		Eco.Services.IStaticContext IHasEditableExpression.StaticContext
		{
			get { return View.ExpressionStaticContext; }
		}

		private class PsHasEditableExpressionImpl : IHasEditableExpression
		{
			private readonly EcoDataSource m_Owner;

			public PsHasEditableExpressionImpl(EcoDataSource owner)
			{
				m_Owner = owner;
			}

			IClassifier IHasEditableExpression.ExpectedType
			{
				get
				{
					IEcoTypeSystem typeSystem = m_Owner.View.PsExpressionStaticContext.TypeSystem;
					// With no type system this returns null. Otherwise the expected type is the
					// collection of the root class type.
					return typeSystem == null ? null : typeSystem.PredefinedTypes.RootClassType.CollectionType;
				}
			}

			string IHasEditableExpression.Expression
			{
				get { return m_Owner.PsExpression; }
				set { m_Owner.PsExpression = value; }
			}

			ExpressionKind IHasEditableExpression.ExpressionKind
			{
				get { return ExpressionKind.OclBoolExpForParameterizedSelection; }
			}

			IStaticContext IHasEditableExpression.StaticContext
			{
				get { return m_Owner.View.PsExpressionStaticContext; }
			}
		}

		IHasEditableExpression IHasSecondEditableExpression.HasEditableExpression
		{
			// A new wrapper is returned on each call. It holds only the owner, so every read and
			// write goes straight to PsExpression and the view's static context.
			get { return new PsHasEditableExpressionImpl(this); }
		}

		IEcoTypeSystem IHasTypeSystem.TypeSystem
		{
			get { return View.TypeSystem; }
		}

		bool IHasTypeSystem.IsHookedUp
		{
			// Reading EcoSpaceManager here can throw outside DesignMode when the ID does not
			// resolve, so this is not a quiet false at run time.
			get { return this.EcoSpaceManager != null && this.EcoSpaceManager.EcoSpaceType != null; }
		}

		/// <summary>
		/// This generates default columns. Where ocl property is used for primitive properties and nested datasource is used for associations with cardinality one.
		/// Collections are not auto-generated
		/// </summary>
		public void CreateDefaultColumns()
		{
			// Works on the static type of the element expression, with a collection unwrapped to
			// its element type. A class adds its attributes and its named, navigable association
			// ends that pass the visibility filter and have no column yet. A primitive type gets
			// one "self" column. Any other type adds nothing.
			UmlRt.IClassifier cType = View.ElementStaticContext.StaticUmlType;
			if (cType is ICollectionType) cType = ((ICollectionType)cType).ElementType;
			if (cType is UmlRt.IClass)
			{
				UmlRt.IClass cls = (UmlRt.IClass)cType; 
				for (int i=0;i<cls.AllStructuralFeatures.Count;i++)
				{
					UmlRt.IStructuralFeature sf = cls.AllStructuralFeatures[i];
					if (!ShowMember(sf.Visibility, this.MemberVisibility)) continue;
					if (sf is UmlRt.IAttribute )
					{
						if (!ColumnNameExists(sf.Name))
							Columns.Add(MakeNewColumn(sf));
					}
					else 
						if (sf is UmlRt.IAssociationEnd )
					{
						UmlRt.IAssociationEnd ae = (UmlRt.IAssociationEnd) sf;
						// Unnamed association ends cannot form "self.<name>", so they are skipped.
						if (ae.Name.Length > 0 && ae.IsNavigable && !ColumnNameExists(ae.Name))
							Columns.Add(MakeNewColumn(sf));
					}
				}
			}
			else if (cType is UmlRt.IPrimitiveType)
			{
				OclColumn col = new OclColumn();
				col.Expression = "self";
				Columns.Add(col);
			}

		}

		/// <summary>
		/// Private members show only with AllMembers. Protected members show with ProtectedOrHigher
		/// or AllMembers. Every other visibility is always shown.
		/// </summary>
		private static bool ShowMember(UmlRt.VisibilityKind visibility, MemberVisibility memberVisibility)
		{
			if (visibility == UmlRt.VisibilityKind.Private && memberVisibility != MemberVisibility.AllMembers)
				return false;
			
			if (visibility == UmlRt.VisibilityKind.Protected && memberVisibility != MemberVisibility.ProtectedOrHigher && memberVisibility != MemberVisibility.AllMembers)
				return false;
			return true;
		}



		private bool ColumnNameExists(string name)
		{
			for (int i=0;i<Columns.Count;i++)
				if (Eco.Support.EcoSupport.CaseIndependentEqual(name, Columns[i].Name)) return true; //Case-Independent Equals
			return false;

		}

		/// <summary>
		/// For feature "Name" this builds the expression "self.Name". An association end with an
		/// upper bound of 1 gets ".asString" appended, as in "self.Owner.asString". A multi-valued
		/// end keeps "self.Orders" and is marked Nested.
		/// </summary>
		private static AbstractColumn MakeNewColumn(UmlRt.IStructuralFeature sf)
		{
			OclColumn col= new OclColumn();
			col.Expression = "self."+sf.Name;
			col.Name=sf.Name;
			if (sf.FeatureType == UmlRt.FeatureType.AssociationEnd)
				{
					UmlRt.IAssociationEnd ae = (UmlRt.IAssociationEnd) sf;
					if (ae.Multiplicity.Upper==1)
						col.Expression +=".asString";
					else
						col.Nested =true;
				}
			return col;
		}
		#endregion

		#region Databinding and UI

		/// <summary>
		/// In some cenarios, for example between pages. When ManualUpdate fasle then 
		/// EcoSpace.AutoUpdate is true and all changes are automaticly propageted 
		/// to database at end of request.
		/// When True then you are expected to call EcoSpace.Update() or Update on object
		/// </summary>
		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryBehaviour),
		LocalizableDescription(typeof(WebStringRes), "sPropertyManualUpdate"),
		DefaultValue("false")
		]
		public bool ManualUpdate
		{
			set { this.m_ManualUpdate = value; }
			get { return this.m_ManualUpdate; }
		}


		[
		LocalizableCategory(typeof(WebStringRes), WebStringRes.sCategoryConnections),
		LocalizableDescription(typeof(WebStringRes), "sPropertyEcoSpaceManagerID"),
		TypeConverter(typeof(EcoSpaceManagerIDConverter)), 
		IDReferenceProperty(typeof(EcoSpaceManager))
		]
		public string EcoSpaceManagerID
		{
			// Clears the cached manager so the next read looks up the new ID.
			set { ViewState["EcoSpaceManagerID"] = value; m_EcoSpaceManager = null; }
			get 
			{
				object val = ViewState["EcoSpaceManagerID"];
				if (null != val) return (string) val;
				else return string.Empty;
			}
		}

		EcoSpaceManager m_EcoSpaceManager = null;
		/// <summary>
		/// Direct access to EcoSpaceManager
		/// </summary>
		[Browsable(false)]
		public EcoSpaceManager EcoSpaceManager
		{
			// The lookup result is cached until EcoSpaceManagerID is set again. At run time a
			// missing manager throws an HttpException. In DesignMode null is returned instead, so
			// designers can work without one.
			get { 
				if (m_EcoSpaceManager == null)
				{
					m_EcoSpaceManager = FindEcoSpaceManager(this.EcoSpaceManagerID);
					if (m_EcoSpaceManager == null && !this.DesignMode)
						throw new HttpException(WebStringRes.sNotIdOfEcoSpaceManager(EcoSpaceManagerID));
				}

				return m_EcoSpaceManager;
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Checks if all values in the collection are valid new values. It's used for validation.
		/// </summary>
		/// <param name="keys">The keys of the new row.</param>
		/// <param name="values">The values of the new row.</param>
		/// <returns>True if the new values are valid; false otherwise.</returns>
		public bool IsValidNewValues(System.Collections.IDictionary keys, System.Collections.IDictionary values)
		{
			return View.IsValidNewValues(keys, values);
		}

		/// <summary>
		/// Finds EcoSpaceManager with ID controlID
		/// </summary>
		/// <returns>EcoSpaceManager or null if not found</returns>
		EcoSpaceManager FindEcoSpaceManager(string controlID)
		{

			// Find control in the nearest NamingContainer (that is NOT positioned above the templated control)
			System.Web.UI.Control current = this;
			System.Web.UI.Control control = null;
			// Walks up the naming containers until a control with the ID is found or the Page is
			// reached. A null NamingContainer before that ends the search with null. Each level is
			// searched with FindControl, so the nearest match wins.
			while (control == null && current != this.Page)
			{
				current = current.NamingContainer;
				if (current == null) return null;
				control = current.FindControl(controlID);
			}

			// A control with the ID that is not an EcoSpaceManager also gives null.
			return control as EcoSpaceManager;
		}


		protected override DataSourceView GetView(string viewName)
		{
			if (viewName == null)
				throw new ArgumentNullException("viewName");

			// A null name throws. The empty name and DefaultViewName, compared case-insensitively,
			// both map to the single view; any other name throws. This must stay in step with
			// GetViewNames.
			if (viewName.Length == 0 || String.Equals(viewName, DefaultViewName, StringComparison.OrdinalIgnoreCase))
				return View;

			throw new ArgumentException(String.Format("There is no view named {0}", viewName), "viewName");
		}


		public int Insert()
		{
			// Passes no values dictionary to the view.
			return View.Insert(null);
		}

		public int Insert(IDictionary values)
		{
			return View.Insert(values);
		}


		/// <summary>
		/// Loads view state
		/// </summary>
		/// <param name="savedState">Pair</param>
		protected override void LoadViewState(object savedState)
		{
			// The state is a Pair: First holds the base control state and Second holds the view's
			// own state. This must match the layout written by SaveViewState. Loading Second
			// creates the view if it does not exist yet.
			if (null == savedState)
				base.LoadViewState(null);
			else
			{
				Pair myState = (Pair) savedState;
				base.LoadViewState(myState.First);

				if (null != myState.Second)
					((IStateManager)View).LoadViewState(myState.Second);
			}

		}
		protected override object SaveViewState()
		{
			Pair myState = new Pair();

			myState.First = base.SaveViewState();

			if (HasView)
				myState.Second = ((IStateManager)View).SaveViewState();

			// Returning null when neither part has state keeps an empty control out of the page's
			// view state.
			if (null == myState.First && null == myState.Second) return null;
			return myState;
		}

		protected override void TrackViewState()
		{
			// Base tracking starts first. The view only tracks here if it already exists; a view
			// created later starts tracking in the View getter.
			base.TrackViewState();
			if (HasView)
				((IStateManager)View).TrackViewState();
		}


		/// <summary>
		/// Returns collection of viewnames
		/// </summary>
		protected override System.Collections.ICollection GetViewNames()
		{
			// Lists the single view that GetView accepts.
			ArrayList names = new ArrayList();
			names.Add(DefaultViewName);
			return names;
		}


		public System.Collections.IEnumerable Select()
		{
			// Uses empty select arguments, so no paging or sort expression is passed to the view.
			return View.Select(DataSourceSelectArguments.Empty);
		}
		#endregion
	}

}
