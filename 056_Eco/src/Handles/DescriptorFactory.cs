using System.Collections.Generic;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Handles
{
	/// <summary>
	/// Creates the column descriptors of rendered tuples: from column definitions, from the
	/// members of the item type, and the self and external id columns. Nested columns get the
	/// columns of their nesting (looked up by name in the nesting provider) or, with default
	/// nestings, the members of their item type.
	/// </summary>
	public sealed class DescriptorFactory
	{
		public const string SelfColumnName = "self";
		public const string ExternalIdColumnName = "ExternalId";

		private readonly IStaticContext m_StaticContext;
		private readonly INestingProvider m_Nestings;
		private readonly bool m_AddDefaultNestings;
		private readonly MemberVisibility m_MemberVisibility;
		private readonly bool m_DesignMode;
		private readonly bool m_SupportSorting;
		private readonly FilterMode m_FilterMode;

		public DescriptorFactory(IStaticContext staticContext, INestingProvider nestings, bool addDefaultNestings,
			MemberVisibility memberVisibility, bool designMode, bool supportSorting, FilterMode filterMode)
		{
			m_StaticContext = staticContext;
			m_Nestings = nestings;
			m_AddDefaultNestings = addDefaultNestings;
			m_MemberVisibility = memberVisibility;
			m_DesignMode = designMode;
			m_SupportSorting = supportSorting;
			m_FilterMode = filterMode;
		}

		/// <summary>The context of the owner (the handle), not of one row.</summary>
		public IStaticContext StaticContext
		{
			get { return m_StaticContext; }
		}

		/// <summary>
		/// The static type of expression in the row context, or null when it does not type check
		/// (an expression may be half written while designing).
		/// </summary>
		private static IClassifier TypeOf(string expression, IStaticContext rowContext)
		{
			if (rowContext == null || rowContext.OclTypeService == null || string.IsNullOrEmpty(expression))
				return null;
			try
			{
				return rowContext.OclTypeService.ExpressionType(expression, rowContext.StaticUmlType, false, rowContext.VariableList);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// True when the expression can not be written to (it does not end in a writable member);
		/// false when that can not be told.
		/// </summary>
		private static bool IsComputed(string expression, IStaticContext rowContext)
		{
			if (rowContext == null || rowContext.OclTypeService == null || rowContext.StaticUmlType == null || string.IsNullOrEmpty(expression))
				return false;
			return rowContext.OclTypeService.ExpressionIsReadOnly(expression, rowContext.StaticUmlType, false, rowContext.VariableList);
		}

		public RenderedTuplePropertyDescriptor CreateColumnDescriptor(IColumn column, IStaticContext rowContext)
		{
			if (column.IsEventDerived)
			{
				IClassifier type = null;
				if (rowContext != null && rowContext.TypeSystem != null && !string.IsNullOrEmpty(column.TypeName))
					type = rowContext.TypeSystem.GetClassifierByName(column.TypeName);
				return new RenderedTuplePropertyDescriptor(column.Name, null, rowContext, type, true, true, false,
					null, null, false);
			}
			IClassifier staticType = TypeOf(column.Expression, rowContext);
			RenderedTupleDescriptor nested = null;
			bool nestedAddDefaultProperties = false;
			if (column.IsNested)
			{
				INesting nesting = (m_Nestings != null && !string.IsNullOrEmpty(column.NestingName)) ? m_Nestings[column.NestingName] : null;
				nested = CreateNestedDescriptor(nesting, staticType, rowContext, out nestedAddDefaultProperties);
			}
			AbstractColumn definition = column as AbstractColumn;
			// self of a variable handle is the variable: its own value is writable (a method's parameter box)
			bool readOnly = column.IsReadOnly || ((definition == null || !definition.ForceColumnToSignalNotReadOnlyInOrderToWorkAroundWPFBindingLimitation)
				&& IsComputed(column.Expression, rowContext) && !(m_StaticContext is VariableHandle && column.Expression == "self"));
			return new RenderedTuplePropertyDescriptor(column.Name, column.Expression, rowContext, staticType,
				readOnly, false, column.AsExternalId, column.NullElementRepresentation, nested, nestedAddDefaultProperties);
		}

		/// <summary>
		/// One descriptor per structural feature of the row type that the member visibility lets
		/// through; delayed fetch and derived members are left out when asked. With default
		/// nestings, multi-valued members are nested lists of their item type's members.
		/// </summary>
		public IList<RenderedTuplePropertyDescriptor> CreateMemberDescriptors(IStaticContext rowContext, bool skipDelayedFetch, bool skipDerived)
		{
			List<RenderedTuplePropertyDescriptor> result = new List<RenderedTuplePropertyDescriptor>();
			IClass rowClass = rowContext == null ? null : rowContext.StaticUmlType as IClass;
			if (rowClass == null)
				return result;
			foreach (IStructuralFeature feature in rowClass.AllStructuralFeatures)
			{
				if (!Visible(feature.Visibility))
					continue;
				if (skipDelayedFetch && feature.IsDelayedFetch)
					continue;
				if (skipDerived && feature.IsDerived)
					continue;
				IClassifier staticType = TypeOf(feature.Name, rowContext);
				RenderedTupleDescriptor nested = null;
				bool nestedAddDefaultProperties = false;
				if (m_AddDefaultNestings && staticType is ICollectionType)
					nested = CreateNestedDescriptor(null, staticType, rowContext, out nestedAddDefaultProperties);
				bool readOnly = (feature.IsDerived && !feature.IsReverseDerived) || IsComputed(feature.Name, rowContext);
				result.Add(new RenderedTuplePropertyDescriptor(feature.Name, feature.Name, rowContext, staticType,
					readOnly, false, false, null, nested, nestedAddDefaultProperties));
			}
			return result;
		}

		public RenderedTuplePropertyDescriptor CreateSelfDescriptor(IStaticContext rowContext)
		{
			return new RenderedTuplePropertyDescriptor(SelfColumnName, "self", rowContext,
				rowContext == null ? null : rowContext.StaticUmlType, true, false, false, null, null, false);
		}

		public RenderedTuplePropertyDescriptor CreateExternalIdDescriptor(IStaticContext rowContext)
		{
			return new RenderedTuplePropertyDescriptor(ExternalIdColumnName, "self", rowContext,
				rowContext == null ? null : rowContext.StaticUmlType, true, false, true, null, null, false);
		}

		private bool Visible(VisibilityKind visibility)
		{
			switch (m_MemberVisibility)
			{
				case MemberVisibility.PublicOnly:
					return visibility == VisibilityKind.Public;
				case MemberVisibility.ProtectedOrHigher:
					return visibility != VisibilityKind.Private;
				default:
					return true;
			}
		}

		/// <summary>
		/// The descriptor of the tuples of a nested list of type listType. A nesting gives the
		/// columns and its type name the item type; without one the item type's members are used.
		/// </summary>
		private RenderedTupleDescriptor CreateNestedDescriptor(INesting nesting, IClassifier listType, IStaticContext rowContext, out bool addDefaultProperties)
		{
			IStaticContext itemContext = new ItemStaticContext(new TypedStaticContext(rowContext, listType));
			if (nesting != null)
			{
				if (nesting is IStaticContext && !string.IsNullOrEmpty(nesting.TypeName))
					itemContext = (IStaticContext)nesting;
				addDefaultProperties = nesting.AddDefaultProperties;
				RenderedTupleDescriptor result = new RenderedTupleDescriptor(itemContext);
				DescriptorFactory inner = new DescriptorFactory(itemContext, m_Nestings, nesting.AddDefaultNestings,
					m_MemberVisibility, m_DesignMode, m_SupportSorting, m_FilterMode);
				result.SetupProperties(nesting.Columns, nesting.AddDefaultProperties, nesting.AddDefaultPropertiesSkipDelayedFetch,
					nesting.AddDefaultNestings, false, false, m_MemberVisibility, inner, m_DesignMode, nesting.NullRowMode,
					m_SupportSorting, false, FilterMode.None, false);
				return result;
			}
			addDefaultProperties = true;
			RenderedTupleDescriptor defaults = new RenderedTupleDescriptor(itemContext);
			// Default nestings are not followed further down, which keeps recursive models finite.
			DescriptorFactory plain = new DescriptorFactory(itemContext, m_Nestings, false, m_MemberVisibility,
				m_DesignMode, m_SupportSorting, m_FilterMode);
			defaults.SetupProperties(null, true, false, false, false, false, m_MemberVisibility, plain, m_DesignMode,
				NullRowMode.None, m_SupportSorting, false, FilterMode.None, false);
			return defaults;
		}

		/// <summary>
		/// A context that is another context with another static type.
		/// </summary>
		private sealed class TypedStaticContext : IStaticContext
		{
			private readonly IStaticContext m_Context;
			private readonly IClassifier m_Type;

			public TypedStaticContext(IStaticContext context, IClassifier type)
			{
				m_Context = context;
				m_Type = type;
			}

			public IEcoTypeSystem TypeSystem
			{
				get { return m_Context == null ? null : m_Context.TypeSystem; }
			}

			public IOclTypeService OclTypeService
			{
				get { return m_Context == null ? null : m_Context.OclTypeService; }
			}

			public IOclPsTypeService OclPsTypeService
			{
				get { return m_Context == null ? null : m_Context.OclPsTypeService; }
			}

			public IActionLanguageTypeService ActionLanguageTypeService
			{
				get { return m_Context == null ? null : m_Context.ActionLanguageTypeService; }
			}

			public Eco.ObjectRepresentation.IExternalVariableList VariableList
			{
				get { return m_Context == null ? null : m_Context.VariableList; }
			}

			public IClassifier StaticUmlType
			{
				get { return m_Type; }
			}
		}
	}
}
