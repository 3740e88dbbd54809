using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A list of named variables for OCL and actions. Names are unique (ignoring case, as OCL
	/// names are); the subscribers of the list are told when a variable is added or removed,
	/// and, through the variables, when a value changes.
	/// </summary>
	public sealed class VariableListImpl : IModifiableVariableList
	{
		private readonly IElementImplContext m_ElementImplContext;
		private readonly List<IExternalVariable> m_Variables = new List<IExternalVariable>();
		private Publisher m_Publisher;
		private readonly List<ISubscriber> m_Subscribers = new List<ISubscriber>();

		public VariableListImpl(IElementImplContext elementImplContext)
		{
			if (elementImplContext == null)
				throw new ArgumentNullException("elementImplContext");
			m_ElementImplContext = elementImplContext;
		}

		public int Count
		{
			get { return m_Variables.Count; }
		}

		public IExternalVariable this[int index]
		{
			get { return m_Variables[index]; }
		}

		public IExternalVariable this[string name]
		{
			get
			{
				int index = IndexOf(name);
				return index < 0 ? null : m_Variables[index];
			}
		}

		private int IndexOf(string name)
		{
			for (int i = 0; i < m_Variables.Count; i++)
				if (string.Equals(m_Variables[i].Name, name, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		public IEnumerator<IExternalVariable> GetEnumerator()
		{
			return m_Variables.GetEnumerator();
		}

		public void Subscribe(ISubscriber subscriber)
		{
			if (subscriber == null)
				return;
			if (m_Publisher == null)
				m_Publisher = new Publisher();
			m_Publisher.AddSubscription(subscriber);
			m_Subscribers.Add(subscriber);
			foreach (IExternalVariable v in m_Variables)
				v.Subscribe(subscriber);
		}

		public void Add(IExternalVariable variable)
		{
			if (variable == null)
				throw new ArgumentNullException("variable");
			if (IndexOf(variable.Name) >= 0)
				throw new ArgumentException("A variable named " + variable.Name + " is in the list already", "variable");
			m_Variables.Add(variable);
			foreach (ISubscriber s in m_Subscribers)
				variable.Subscribe(s);
			Changed();
		}

		public void Add(string name, IElement element)
		{
			Add(new ExternalVariableImpl(name, element, element == null ? null : element.UmlType));
		}

		/// <summary>
		/// Adds a variable of the type with no value.
		/// </summary>
		public void Add(string name, IClassifier classifier)
		{
			if (classifier == null)
				throw new ArgumentNullException("classifier");
			Add(new ExternalVariableImpl(name, m_ElementImplContext.VariableFactoryService.CreateVariable(classifier), classifier));
		}

		public void Add(string name, Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			Add(name, m_ElementImplContext.VariableFactoryService.CreateVariable(type));
		}

		/// <summary>
		/// Adds a constant with the value; an object of the EcoSpace is added as itself.
		/// </summary>
		public void AddConstant(string name, object value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			IElement element = value as IElement;
			if (element == null)
			{
				IEcoObject ecoObject = value as IEcoObject;
				element = ecoObject != null ? ecoObject.AsIObject() : m_ElementImplContext.VariableFactoryService.CreateConstant(value);
			}
			Add(name, element);
		}

		public void Remove(string name)
		{
			int index = IndexOf(name);
			if (index < 0)
				return;
			m_Variables.RemoveAt(index);
			Changed();
		}

		private void Changed()
		{
			if (m_Publisher != null)
				m_Publisher.Send(this, EventArgs.Empty);
		}
	}
}
