/*
 * Stands for "no object" of one class, wherever an object instance is expected. Reads answer as an
 * empty, read-only reference that is never deleted, while invoking, deleting, assigning and
 * reading its properties throw. It equals any element whose value is null, with hash code 0, and
 * since its value never changes, subscriptions and ValueChanged handlers are dropped. Its class,
 * lists and variable copies come from the element context when there is one.
 */
using System;
using System.Collections.Generic;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// The null object reference of a class: an object instance that stands for no object. It has
	/// no members, is never deleted and equals every element whose value is null.
	/// </summary>
	public sealed class ObjectNullImpl : IObjectInstance
	{
		private readonly IElementImplContext m_ElementImplContext;
		private readonly IClass m_UmlClass;

		/// <summary>
		/// The untyped null reference, typed to the root class of the model.
		/// </summary>
		public ObjectNullImpl(IElementImplContext elementImplContext) : this(elementImplContext, null)
		{
		}

		/// <summary>
		/// umlClass may be null; UmlClass then resolves to the model's root class.
		/// </summary>
		public ObjectNullImpl(IElementImplContext elementImplContext, IClass umlClass)
		{
			m_ElementImplContext = elementImplContext;
			m_UmlClass = umlClass;
		}

		public IClass UmlClass
		{
			get
			{
				// The root class is looked up on each read rather than stored, and without a
				// context or type system the stored null is returned.
				if (m_UmlClass == null && m_ElementImplContext != null && m_ElementImplContext.TypeSystem != null)
					return m_ElementImplContext.TypeSystem.PredefinedTypes.RootClassType;
				return m_UmlClass;
			}
		}

		public bool IsNullInstance
		{
			get { return true; }
		}

		public IObjectStateMachine StateMachine
		{
			get { return null; }
		}

		public object Invoke(string methodName, params object[] parameters)
		{
			throw new InvalidOperationException("Cannot invoke " + methodName + " on a null reference");
		}

		public object Invoke(IMethod method, IElement[] parameters)
		{
			throw new InvalidOperationException("Cannot invoke " + (method == null ? string.Empty : method.Name) + " on a null reference");
		}

		/// <summary>
		/// Forwards to Invoke, so a query on a null reference throws just as a call does.
		/// </summary>
		public object InvokeQuery(IMethod method, IElement[] parameters, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
		{
			return Invoke(method, parameters);
		}

		public IObjectInstance ObjectInstance
		{
			get { return this; }
		}

		public IObjectInstance AsIObject()
		{
			return this;
		}

		public string DefaultStringRepresentation
		{
			get { return string.Empty; }
		}

		public bool Deleted
		{
			get { return false; }
		}

		public bool IsDeletable
		{
			get { return false; }
		}

		public void Delete()
		{
			throw new InvalidOperationException("A null reference cannot be deleted");
		}

		/// <summary>
		/// A null reference has no members.
		/// </summary>
		public IPropertyCollection Properties
		{
			get { throw new InvalidOperationException("A null reference has no members"); }
		}

		public int Count
		{
			get { return 0; }
		}

		public IObjectList GetAsList()
		{
			// Needs the context's variable factory; the list it gives back is new and typed to
			// UmlClass.
			if (m_ElementImplContext == null || m_ElementImplContext.VariableFactoryService == null)
				throw new InvalidOperationException("The null reference belongs to no EcoSpace");
			return m_ElementImplContext.VariableFactoryService.CreateTypedObjectList(UmlClass, false);
		}

		public object AsObject
		{
			get { return null; }
			set { throw new InvalidOperationException("A null reference cannot be assigned"); }
		}

		public IClassifier UmlType
		{
			get { return UmlClass; }
		}

		public ContentType ContentType
		{
			get { return ContentType.ObjectReference; }
		}

		public bool Mutable
		{
			get { return false; }
		}

		public bool ReadOnly
		{
			get { return true; }
		}

		public IEcoServiceProvider ServiceProvider
		{
			get { return m_ElementImplContext == null ? null : m_ElementImplContext.ServiceProvider; }
		}

		public T GetValue<T>()
		{
			return default(T);
		}

		public void SetValue<T>(T value)
		{
			// Any value, null included, throws through the AsObject setter.
			AsObject = value;
		}

		public IList<T> GetAsIList<T>()
		{
			return new List<T>();
		}

		public IElementCollection GetAsCollection()
		{
			return GetAsList();
		}

		public IElement CloneValue(bool readOnly)
		{
			// A read-only copy is this same instance; a changeable copy is a fresh variable of
			// UmlClass from the factory.
			if (readOnly || m_ElementImplContext == null)
				return this;
			return m_ElementImplContext.VariableFactoryService.CreateVariable(UmlClass);
		}

		public bool IsEqual(IElement element)
		{
			// True for a null element or any element holding null, such as an object reference
			// variable set to no object.
			return element == null || element.AsObject == null;
		}

		public int GetIsEqualHashCode()
		{
			// Matches the 0 that an empty object reference variable gives, so elements that
			// compare equal also hash alike.
			return 0;
		}

		public void Assign(IElement element)
		{
			throw new InvalidOperationException("A null reference cannot be assigned");
		}

		/// <summary>
		/// The value never changes, so there is nothing to subscribe to.
		/// </summary>
		public void SubscribeToValue(ISubscriber subscriber)
		{
		}

		/// <summary>
		/// Handlers are discarded rather than kept, because the value never changes.
		/// </summary>
		event EventHandler IElement.ValueChanged
		{
			add { }
			remove { }
		}

		public override string ToString()
		{
			return "null";
		}
	}
}
