using System;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A named variable of a <see cref="VariableListImpl"/>: a name, an element and the type the
	/// variable is declared with.
	/// </summary>
	public sealed class ExternalVariableImpl : IExternalVariable
	{
		private readonly string m_Name;
		private readonly IElement m_Element;
		private readonly IClassifier m_StaticUmlType;

		public ExternalVariableImpl(string name, IElement element, IClassifier staticUmlType)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");
			if (element == null)
				throw new ArgumentNullException("element");
			m_Name = name;
			m_Element = element;
			m_StaticUmlType = staticUmlType ?? element.UmlType;
		}

		public string Name
		{
			get { return m_Name; }
		}

		public IElement Element
		{
			get { return m_Element; }
		}

		public IClassifier StaticUmlType
		{
			get { return m_StaticUmlType; }
		}

		public void Subscribe(ISubscriber subscriber)
		{
			m_Element.SubscribeToValue(subscriber);
		}
	}
}
