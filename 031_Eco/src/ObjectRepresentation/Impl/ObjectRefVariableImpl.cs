/*
 * Holds at most one object instance for a declared class, with a null field meaning "no object".
 * Reads go through Target, which gives the stored instance or a typed null reference, and
 * subscribe the context's current auto-subscriber first. Setting AsObject accepts an IObject,
 * IEcoObject or IObjectProvider and stores null for a null instance. It checks that the object's
 * class conforms to the declared class and publishes an ElementChangedEventArgs only when the
 * stored instance actually changes. The publisher is created lazily, by the first SubscribeToValue
 * call or the first ValueChanged handler.
 */
using System;
using System.Collections.Generic;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A variable that refers to an object of a class (or to none). As an IObject it shows the
	/// object it refers to; its subscribers are told when it is set to refer to another object.
	/// </summary>
	public sealed class ObjectRefVariableImpl : IObjectReference, IVariable
	{
		private readonly IElementImplContext m_ElementImplContext;
		private readonly IClass m_UmlClass;
		private IObjectInstance m_Value;
		private Publisher m_Publisher;

		public ObjectRefVariableImpl(IElementImplContext elementImplContext, IClass umlClass)
		{
			if (umlClass == null)
				throw new ArgumentNullException("umlClass");
			m_ElementImplContext = elementImplContext;
			m_UmlClass = umlClass;
		}

		/// <summary>
		/// Tries the three interfaces in this order; for anything else it returns null, which the
		/// AsObject setter turns into ArgumentTypeException.
		/// </summary>
		private static IObject ToIObject(object value)
		{
			IObject obj = value as IObject;
			if (obj != null)
				return obj;
			IEcoObject ecoObj = value as IEcoObject;
			if (ecoObj != null)
				return ecoObj.AsIObject();
			IObjectProvider provider = value as IObjectProvider;
			if (provider != null)
				return provider.AsIObject();
			return null;
		}

		/// <summary>
		/// The object referred to, or the null reference of the class.
		/// </summary>
		private IObjectInstance Target
		{
			get
			{
				// Every read through Target subscribes the active auto-subscriber, so code that
				// reads only a member of the referred object is still told when the reference
				// moves to another object.
				AutoSubscribe();
				if (m_Value != null)
					return m_Value;
				// Prefers the factory's typed null reference and builds an ObjectNullImpl itself
				// only when there is no context or factory.
				if (m_ElementImplContext != null && m_ElementImplContext.VariableFactoryService != null)
					return m_ElementImplContext.VariableFactoryService.CreateTypedNullReference(m_UmlClass);
				return new ObjectNullImpl(m_ElementImplContext, m_UmlClass);
			}
		}

		private void AutoSubscribe()
		{
			ISubscriber subscriber = m_ElementImplContext == null ? null : m_ElementImplContext.CurrentAutoSubscriber;
			if (subscriber != null)
				SubscribeToValue(subscriber);
		}

		public IElement Element
		{
			get { return Target; }
		}

		public IObjectInstance ObjectInstance
		{
			get { return Target; }
		}

		public IObjectInstance AsIObject()
		{
			return Target;
		}

		public string DefaultStringRepresentation
		{
			get { return Target.DefaultStringRepresentation; }
		}

		/// <summary>
		/// Deleted, IsDeletable and Count read the field directly and do not auto-subscribe.
		/// </summary>
		public bool Deleted
		{
			get { return m_Value != null && m_Value.Deleted; }
		}

		public bool IsDeletable
		{
			get { return m_Value != null && m_Value.IsDeletable; }
		}

		public void Delete()
		{
			if (m_Value == null)
				throw new InvalidOperationException("The variable refers to no object");
			m_Value.Delete();
		}

		public IPropertyCollection Properties
		{
			get { return Target.Properties; }
		}

		public int Count
		{
			get { return m_Value == null ? 0 : 1; }
		}

		public IClass UmlClass
		{
			get { return m_UmlClass; }
		}

		public IObjectList GetAsList()
		{
			if (m_Value != null)
				return m_Value.GetAsList();
			return m_ElementImplContext.VariableFactoryService.CreateTypedObjectList(m_UmlClass, false);
		}

		/// <summary>
		/// The object referred to as the program sees it, or null; set it to an object of the
		/// class (or a subclass) or to null.
		/// </summary>
		public object AsObject
		{
			get
			{
				AutoSubscribe();
				return m_Value == null ? null : m_Value.AsObject;
			}
			set
			{
				IObjectInstance newValue = null;
				if (value != null)
				{
					IObject obj = ToIObject(value);
					if (obj == null)
						throw new ArgumentTypeException(typeof(IEcoObject));
					newValue = obj.ObjectInstance;
					// A null instance is stored as null, so "no object" has a single
					// representation that Count, Deleted and IsEqual can rely on.
					if (newValue != null && newValue.IsNullInstance)
						newValue = null;
					if (newValue != null && !newValue.UmlClass.ConformsTo(m_UmlClass))
						throw new ArgumentNonConformException(newValue.UmlClass.Name, m_UmlClass.Name);
				}
				// Instances are compared by reference; setting the object already held publishes
				// nothing.
				if (newValue == m_Value)
					return;
				m_Value = newValue;
				// No publisher exists until something subscribes or attaches a handler, so without
				// listeners a set only stores the value.
				if (m_Publisher != null)
					m_Publisher.Send(this, new ElementChangedEventArgs(this));
			}
		}

		public IClassifier UmlType
		{
			get { return m_UmlClass; }
		}

		public ContentType ContentType
		{
			get { return ContentType.ObjectReference; }
		}

		public bool Mutable
		{
			get { return true; }
		}

		public bool ReadOnly
		{
			get { return false; }
		}

		public IEcoServiceProvider ServiceProvider
		{
			get { return m_ElementImplContext == null ? null : m_ElementImplContext.ServiceProvider; }
		}

		public T GetValue<T>()
		{
			object value = AsObject;
			if (value == null)
				return default(T);
			if (value is T)
				return (T)value;
			// When T is not the program's object type, for example an object interface, the
			// instance itself is cast to T; if that cast fails, it throws.
			return (T)(object)m_Value;
		}

		public void SetValue<T>(T value)
		{
			AsObject = value;
		}

		public IList<T> GetAsIList<T>()
		{
			List<T> result = new List<T>();
			if (m_Value != null)
				result.Add(GetValue<T>());
			return result;
		}

		public IElementCollection GetAsCollection()
		{
			return GetAsList();
		}

		public IElement CloneValue(bool readOnly)
		{
			// A read-only copy is the referred instance itself, or the typed null reference, not a
			// copy of this variable; a changeable copy shares the instance but none of the
			// subscribers.
			if (readOnly)
				return Target;
			ObjectRefVariableImpl result = new ObjectRefVariableImpl(m_ElementImplContext, m_UmlClass);
			result.m_Value = m_Value;
			return result;
		}

		public bool IsEqual(IElement element)
		{
			if (element == null)
				return m_Value == null;
			object other = element.AsObject;
			if (m_Value == null)
				return other == null;
			// The element is tried first as an object itself, then through the value it holds, and
			// the object instances are compared by reference.
			IObject obj = ToIObject(element) ?? ToIObject(other);
			return obj != null && obj.ObjectInstance == m_Value;
		}

		public int GetIsEqualHashCode()
		{
			return m_Value == null ? 0 : m_Value.GetIsEqualHashCode();
		}

		public void Assign(IElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			IObject obj = ToIObject(element);
			// An element that is no object, or that refers to none, clears the variable; otherwise
			// the setter still checks conformance and publishes.
			AsObject = obj == null || obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance ? null : obj.ObjectInstance;
		}

		public void SubscribeToValue(ISubscriber subscriber)
		{
			if (m_Publisher == null)
				m_Publisher = new Publisher();
			m_Publisher.AddSubscription(subscriber);
		}

		public event EventHandler ValueChanged
		{
			add
			{
				if (m_Publisher == null)
					m_Publisher = new Publisher();
				m_Publisher.Event += value;
			}
			remove
			{
				if (m_Publisher != null)
					m_Publisher.Event -= value;
			}
		}
	}
}
