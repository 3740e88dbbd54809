using System;
using System.Collections.Generic;
using System.ComponentModel;
using Eco.ObjectRepresentation;

namespace Eco.Handles
{
	/// <summary>
	/// One row of a rendered list: an element and the cells given by the columns of its owner's
	/// tuple descriptor. For data binding it describes itself by those columns.
	/// </summary>
	public sealed class RenderedTuple : ICustomTypeDescriptor, IElementProvider, INotifyPropertyChanged
	{
		private readonly IElement m_Element;
		private readonly ITupleRenderingContext m_Owner;
		private readonly Dictionary<RenderedTuplePropertyDescriptor, RenderedTupleProperty> m_Properties =
			new Dictionary<RenderedTuplePropertyDescriptor, RenderedTupleProperty>();

		public RenderedTuple(IElement element, ITupleRenderingContext owner)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			m_Element = element;
			m_Owner = owner;
		}

		/// <summary>The element of the row; null for a null row.</summary>
		public IElement Element
		{
			get { return m_Element; }
		}

		public ITupleRenderingContext Owner
		{
			get { return m_Owner; }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>The cell of the column, created when first asked for.</summary>
		public RenderedTupleProperty GetProperty(PropertyDescriptor descriptor)
		{
			RenderedTuplePropertyDescriptor d = descriptor as RenderedTuplePropertyDescriptor;
			if (d == null)
				return null;
			lock (m_Properties)
			{
				RenderedTupleProperty result;
				if (!m_Properties.TryGetValue(d, out result))
				{
					result = new RenderedTupleProperty(this, d);
					m_Properties.Add(d, result);
				}
				return result;
			}
		}

		/// <summary>The cell of the column with the name, or null when there is no such column.</summary>
		public RenderedTupleProperty GetProperty(string name)
		{
			return GetProperty(m_Owner.TupleDescriptor.Find(name, false));
		}

		/// <summary>The value of the column with the name, or null when there is no such column.</summary>
		public object GetPropertyValue(string name)
		{
			RenderedTupleProperty property = GetProperty(name);
			return property == null ? null : property.GetValue();
		}

		/// <summary>The value of the first column as text; empty when there are no columns or the value is null.</summary>
		public string GetFirstPropertyAsString
		{
			get
			{
				if (m_Owner.TupleDescriptor.Count == 0)
					return string.Empty;
				RenderedTupleProperty property = GetProperty(m_Owner.TupleDescriptor[0]);
				object value = property == null ? null : property.GetValue();
				return value == null ? string.Empty : value.ToString();
			}
		}

		/// <summary>
		/// Tells bound controls that the value of the column may have changed.
		/// </summary>
		public void SignalPropertyChanged(string name)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Drops the cells, for example after the columns have changed.
		/// </summary>
		internal void ClearProperties()
		{
			lock (m_Properties)
			{
				foreach (RenderedTupleProperty property in m_Properties.Values)
					property.Release();
				m_Properties.Clear();
			}
		}

		public override string ToString()
		{
			return GetFirstPropertyAsString;
		}

		#region ICustomTypeDescriptor
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return m_Owner.TupleDescriptor;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return m_Owner.TupleDescriptor;
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
		#endregion
	}
}
