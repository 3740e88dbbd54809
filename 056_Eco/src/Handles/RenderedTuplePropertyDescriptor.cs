using System;
using System.ComponentModel;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Handles
{
	/// <summary>
	/// One column of a rendered tuple: an OCL expression evaluated on the row element (or, for an
	/// event derived column, no expression). A nested column shows its value as a rendered list
	/// described by NestedDescriptor.
	/// </summary>
	public sealed class RenderedTuplePropertyDescriptor : PropertyDescriptor
	{
		/// <summary>A cell of this column is out of date: its value is derived anew when next read.</summary>
		public event EventHandler<ItemInColumnUpdatedEventArgs> OnItemInColumnUpdated;

		internal void ItemInColumnUpdated(RenderedTuple row, RenderedTupleProperty cell)
		{
			if (OnItemInColumnUpdated != null)
				OnItemInColumnUpdated(this, new ItemInColumnUpdatedEventArgs { Row = row, Cell = cell });
		}

		private readonly string m_Expression;
		private readonly IStaticContext m_StaticContext;
		private readonly IClassifier m_StaticType;
		private readonly bool m_IsReadOnly;
		private readonly bool m_IsEventDerived;
		private readonly bool m_AsExternalId;
		private readonly string m_NullElementRepresentation;
		private readonly RenderedTupleDescriptor m_NestedDescriptor;
		private readonly bool m_NestedAddDefaultProperties;

		public RenderedTuplePropertyDescriptor(string name, string expression, IStaticContext staticContext, IClassifier staticType,
			bool isReadOnly, bool isEventDerived, bool asExternalId, string nullElementRepresentation,
			RenderedTupleDescriptor nestedDescriptor, bool nestedAddDefaultProperties)
			: base(name, new Attribute[0])
		{
			m_Expression = expression;
			m_StaticContext = staticContext;
			m_StaticType = staticType;
			m_IsReadOnly = isReadOnly;
			m_IsEventDerived = isEventDerived;
			m_AsExternalId = asExternalId;
			m_NullElementRepresentation = nullElementRepresentation;
			m_NestedDescriptor = nestedDescriptor;
			m_NestedAddDefaultProperties = nestedAddDefaultProperties;
		}

		/// <summary>The OCL expression evaluated on the row element.</summary>
		public string Expression
		{
			get { return m_Expression; }
		}

		/// <summary>The context the expression is evaluated in (the row context).</summary>
		public IStaticContext StaticContext
		{
			get { return m_StaticContext; }
		}

		/// <summary>The static type of the expression, or null when it could not be found.</summary>
		public IClassifier StaticType
		{
			get { return m_StaticType; }
		}

		public bool IsEventDerived
		{
			get { return m_IsEventDerived; }
		}

		/// <summary>When true the value is the external id of the object.</summary>
		public bool AsExternalId
		{
			get { return m_AsExternalId; }
		}

		/// <summary>Shown for a null element; null means the value is null.</summary>
		public string NullElementRepresentation
		{
			get { return m_NullElementRepresentation; }
		}

		public bool IsNested
		{
			get { return m_NestedDescriptor != null; }
		}

		/// <summary>The columns of the nested tuples, or null for a column that is not nested.</summary>
		public RenderedTupleDescriptor NestedDescriptor
		{
			get { return m_NestedDescriptor; }
		}

		internal bool NestedAddDefaultProperties
		{
			get { return m_NestedAddDefaultProperties; }
		}

		/// <summary>
		/// The item properties of a nested list reached through listAccessors, starting at index
		/// (which names a column of NestedDescriptor).
		/// </summary>
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors, int index)
		{
			if (m_NestedDescriptor == null)
				return PropertyDescriptorCollection.Empty;
			if (listAccessors == null || index >= listAccessors.Length)
				return m_NestedDescriptor;
			RenderedTuplePropertyDescriptor next = listAccessors[index] as RenderedTuplePropertyDescriptor;
			if (next == null)
				return PropertyDescriptorCollection.Empty;
			return next.GetItemProperties(listAccessors, index + 1);
		}

		public override Type ComponentType
		{
			get { return typeof(RenderedTuple); }
		}

		public override bool IsReadOnly
		{
			get { return m_IsReadOnly || m_IsEventDerived || m_AsExternalId || IsNested; }
		}

		public override Type PropertyType
		{
			get
			{
				if (IsNested)
					return typeof(RenderedList);
				if (m_AsExternalId)
					return typeof(string);
				if (m_StaticType != null && m_StaticType.ObjectType != null && !(m_StaticType is ICollectionType))
					return m_StaticType.ObjectType;
				return typeof(object);
			}
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			RenderedTuple tuple = component as RenderedTuple;
			if (tuple == null)
				return null;
			return tuple.GetProperty(this).GetValue();
		}

		public override void SetValue(object component, object value)
		{
			RenderedTuple tuple = component as RenderedTuple;
			if (tuple == null)
				throw new ArgumentException(HandlesStringRes.sTypeOfValueUnknown, "component");
			tuple.GetProperty(this).SetValue(value);
			OnValueChanged(component, EventArgs.Empty);
		}
	}
}
