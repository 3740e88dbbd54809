using System;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// A changeable value of a data type. Its subscribers are told when an assignment changes the
	/// value.
	/// </summary>
	public class PrimitiveVariableImpl : PrimitiveImpl, IVariable
	{
		private Publisher m_Publisher;

		/// <summary>
		/// Starts with the default content of a simple type, or null.
		/// </summary>
		public PrimitiveVariableImpl(IElementImplContext elementImplContext, IDataType umlType)
			: base(elementImplContext, umlType, umlType is ISimpleType ? ((ISimpleType)umlType).DefaultContent : null)
		{
		}

		public PrimitiveVariableImpl(IElementImplContext elementImplContext, IDataType umlType, object initialValue)
			: base(elementImplContext, umlType, initialValue)
		{
		}

		public override bool ReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// The publisher is made on the first subscription.
		/// </summary>
		public override void SubscribeToValue(ISubscriber subscriber)
		{
			if (m_Publisher == null)
				m_Publisher = new Publisher();
			m_Publisher.AddSubscription(subscriber);
		}

		/// <summary>
		/// Assigning the value it already has sends nothing.
		/// </summary>
		protected override void SetConvertedValue(object value)
		{
			if (Equals(InternalValue, value))
				return;
			base.SetConvertedValue(value);
			if (m_Publisher != null)
				m_Publisher.Send(this, new ElementChangedEventArgs(this));
		}
	}
}
