using Eco.Subscription;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A variable of an expression: self, an external variable, a let variable or the loop
	/// variable of an iteration. Element is its current value. Subscribers of a binding that is
	/// not a loop variable are told when it is bound to another element.
	/// </summary>
	public class OclVariableBinding : OclNode
	{
		private Publisher m_Publisher;

		public string VariableName { get; set; }

		/// <summary>
		/// True for the loop variable of an iteration.
		/// </summary>
		public bool IsLoopVar { get; set; }

		/// <summary>
		/// True when the value is fixed for the expression (a constant passed in).
		/// </summary>
		public bool IsConstant { get; set; }

		/// <summary>
		/// True for the variable of a let, bound anew by each evaluation.
		/// </summary>
		internal bool IsLetVariable { get; set; }

		/// <summary>
		/// Tells the subscriber when the variable is bound to another element. Loop and let
		/// variables are bound by the evaluation itself (a loop variable once per element), so
		/// they take no subscriptions.
		/// </summary>
		public void Subscribe(ISubscriber subscriber)
		{
			if (subscriber == null || IsLoopVar || IsLetVariable)
				return;
			if (m_Publisher == null)
				m_Publisher = new Publisher();
			m_Publisher.AddSubscription(subscriber);
		}

		/// <summary>
		/// Clears the value when the evaluation that bound it ends (its checked tree goes back to
		/// the cache for the next evaluation). The subscribers it took were that evaluation's:
		/// they are dropped first, so neither this unbinding nor the next evaluation's binding
		/// tells them (the external variables' own values are subscribed apart).
		/// </summary>
		internal void Unbind()
		{
			m_Publisher = null;
			SetReferenceElement(null);
		}

		protected override void ElementChanged()
		{
			if (m_Publisher != null)
				m_Publisher.Send(this, System.EventArgs.Empty);
		}

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclVariableBinding(this);
		}
	}
}
