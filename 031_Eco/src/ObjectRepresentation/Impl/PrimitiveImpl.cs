using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.Interfaces;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// Base of the elements that hold one value of a data type (a primitive or an enumeration).
	/// The value is kept in the .NET type of the data type where it can be converted to it.
	/// Reading the value of a mutable element subscribes the ambient auto-subscriber to it.
	/// </summary>
	public abstract class PrimitiveImpl : IElement
	{
		private readonly IElementImplContext m_ElementImplContext;
		private readonly IDataType m_UmlDataType;
		private object m_Value;
		private ElementValueChangedEvent m_ValueChangedEvent;

		protected PrimitiveImpl(IElementImplContext elementImplContext, IDataType umlType, object initialValue)
		{
			if (umlType == null)
				throw new ArgumentNullException("umlType");
			m_ElementImplContext = elementImplContext;
			m_UmlDataType = umlType;
			m_Value = ConvertToType(initialValue);
		}

		protected IElementImplContext ElementImplContext
		{
			get { return m_ElementImplContext; }
		}

		public IDataType UmlDataType
		{
			get { return m_UmlDataType; }
		}

		public IClassifier UmlType
		{
			get { return m_UmlDataType; }
		}

		public abstract bool ReadOnly { get; }

		public virtual bool Mutable
		{
			get { return !ReadOnly; }
		}

		public ContentType ContentType
		{
			get { return ContentType.None; }
		}

		public IEcoServiceProvider ServiceProvider
		{
			get { return m_ElementImplContext == null ? null : m_ElementImplContext.ServiceProvider; }
		}

		public object AsObject
		{
			get
			{
				AutoSubscribe();
				return m_Value;
			}
			set
			{
				if (ReadOnly)
					throw new InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
				SetConvertedValue(ConvertToType(value));
			}
		}

		/// <summary>
		/// Stores a value already converted to the type; subclasses that publish changes override
		/// it to tell their subscribers.
		/// </summary>
		protected virtual void SetConvertedValue(object value)
		{
			m_Value = value;
		}

		/// <summary>
		/// The value as stored, without subscribing.
		/// </summary>
		protected object InternalValue
		{
			get { return m_Value; }
		}

		protected void AutoSubscribe()
		{
			if (!Mutable || m_ElementImplContext == null)
				return;
			ISubscriber autoSubscriber = m_ElementImplContext.CurrentAutoSubscriber;
			if (autoSubscriber != null)
				SubscribeToValue(autoSubscriber);
		}

		public T GetValue<T>()
		{
			object value = AsObject;
			if (value == null)
				return default(T);
			if (value is T)
				return (T)value;
			Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (target.IsEnum)
				return (T)Enum.ToObject(target, value);
			return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		}

		public void SetValue<T>(T value)
		{
			AsObject = value;
		}

		/// <summary>
		/// Not supported: a single value is no collection.
		/// </summary>
		public IList<T> GetAsIList<T>()
		{
			throw new NotSupportedException(InterfacesStringRes.sIsNotA(m_UmlDataType.Name, "collection"));
		}

		/// <summary>
		/// Null: a single value is no collection.
		/// </summary>
		public IElementCollection GetAsCollection()
		{
			return null;
		}

		/// <summary>
		/// A read-only copy of a read-only element is the element itself.
		/// </summary>
		public virtual IElement CloneValue(bool readOnly)
		{
			if (readOnly)
			{
				if (ReadOnly)
					return this;
				return new PrimitiveConstantImpl(m_ElementImplContext, m_UmlDataType, AsObject);
			}
			return new PrimitiveVariableImpl(m_ElementImplContext, m_UmlDataType, AsObject);
		}

		/// <summary>
		/// Equal when the other element holds an equal value; numbers of different .NET types are
		/// compared by value, so 5 and 5L are equal.
		/// </summary>
		public virtual bool IsEqual(IElement element)
		{
			if (element == null)
				return false;
			if (ReferenceEquals(element, this))
				return true;
			if (element.UmlType is ICollectionType)
				return false;
			return ValuesEqual(AsObject, element.AsObject);
		}

		public int GetIsEqualHashCode()
		{
			object value = AsObject;
			if (value == null)
				return 0;
			if (IsNumber(value))
				return Convert.ToDouble(value, CultureInfo.InvariantCulture).GetHashCode();
			return value.GetHashCode();
		}

		public void Assign(IElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			if (ReadOnly)
				throw new InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
			object value = element.AsObject;
			if (element.UmlType != null && element.UmlType != m_UmlDataType && value != null)
			{
				if (!element.UmlType.ConformsTo(m_UmlDataType))
					throw new ArgumentNonConformException(element.UmlType.Name, m_UmlDataType.Name);
				value = element.UmlType.ConvertAsObject(value, m_UmlDataType);
			}
			AsObject = value;
		}

		/// <summary>
		/// A value that cannot change has nothing to publish; variables override this.
		/// </summary>
		public virtual void SubscribeToValue(ISubscriber subscriber)
		{
		}

		event EventHandler IElement.ValueChanged
		{
			add
			{
				if (m_ValueChangedEvent == null)
					m_ValueChangedEvent = new ElementValueChangedEvent(this);
				m_ValueChangedEvent.Add(value);
			}
			remove
			{
				if (m_ValueChangedEvent != null)
					m_ValueChangedEvent.Remove(value);
			}
		}

		/// <summary>
		/// Converts a value to the .NET type of the data type: enumerations from their names or
		/// numbers, other convertible values with invariant culture. A value that cannot be
		/// converted is refused.
		/// </summary>
		private object ConvertToType(object value)
		{
			if (value == null)
				return null;
			Type type = m_UmlDataType.ObjectType;
			if (type == null)
				return value;
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type.IsInstanceOfType(value))
				return value;
			try
			{
				if (type.IsEnum)
				{
					string name = value as string;
					return name != null ? Enum.Parse(type, name, true) : Enum.ToObject(type, value);
				}
				if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
					return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
			}
			catch (InvalidCastException)
			{
			}
			catch (OverflowException)
			{
			}
			catch (ArgumentException)
			{
			}
			throw new ArgumentTypeException(value.GetType(), type);
		}

		private static bool IsNumber(object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
				default:
					return false;
			}
		}

		private static bool IsFloatingPoint(object value)
		{
			return value is float || value is double;
		}

		private static bool ValuesEqual(object a, object b)
		{
			if (a == null || b == null)
				return a == null && b == null;
			if (a.Equals(b))
				return true;
			if (IsNumber(a) && IsNumber(b))
			{
				if (IsFloatingPoint(a) || IsFloatingPoint(b))
					return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
				return Convert.ToDecimal(a, CultureInfo.InvariantCulture) == Convert.ToDecimal(b, CultureInfo.InvariantCulture);
			}
			return false;
		}
	}
}
