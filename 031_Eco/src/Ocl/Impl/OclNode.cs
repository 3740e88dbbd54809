using Eco.ObjectRepresentation;
using Eco.Ocl.Support;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Base of the nodes of a parsed OCL expression. After evaluation a node holds its value as
	/// an element, either one made for the node (owned; the node may change it) or one that
	/// belongs elsewhere, such as a member of an object (referenced; changing it changes the
	/// object). The type check gives every node its OclType before evaluation.
	/// </summary>
	public abstract class OclNode
	{
		private IElement m_Element;
		private bool m_OwnsValue;

		/// <summary>
		/// The value of the node; null before evaluation.
		/// </summary>
		public IElement Element
		{
			get { return m_Element; }
		}

		/// <summary>
		/// True when Element was made for this node rather than referring to a value kept
		/// elsewhere.
		/// </summary>
		public bool OwnsValue
		{
			get { return m_OwnsValue; }
		}

		/// <summary>
		/// The static type of the node's value, set by the type check.
		/// </summary>
		public IOclType OclType { get; set; }

		/// <summary>
		/// Offset of the node's text in the expression, for error messages.
		/// </summary>
		public int Position { get; set; }

		/// <summary>The model name the node refers to as written (a member's name); empty for other nodes.</summary>
		public virtual string ModelName
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// True when a change of the value changes what the expression reaches (for example an
		/// object link that is navigated further), so it is subscribed with the resubscribe
		/// subscriber.
		/// </summary>
		public bool Resubscribe { get; set; }

		/// <summary>
		/// True while Element is a blank value the evaluator put in for an argument that was not
		/// evaluated; the evaluator removes it after the operation ran.
		/// </summary>
		public bool HastemporaryDummyValue { get; set; }

		/// <summary>
		/// True for nodes that name a type rather than compute a value.
		/// </summary>
		public virtual bool IsTypeNode
		{
			get { return false; }
		}

		/// <summary>
		/// Sets a value made for this node.
		/// </summary>
		public void SetOwnedElement(IElement element)
		{
			IElement old = m_Element;
			m_Element = element;
			m_OwnsValue = element != null;
			if (!ReferenceEquals(old, element))
				ElementChanged();
		}

		/// <summary>
		/// Sets a value that belongs elsewhere.
		/// </summary>
		public void SetReferenceElement(IElement element)
		{
			IElement old = m_Element;
			m_Element = element;
			m_OwnsValue = false;
			if (!ReferenceEquals(old, element))
				ElementChanged();
		}

		/// <summary>
		/// Called when Element is set to another element.
		/// </summary>
		protected virtual void ElementChanged()
		{
		}

		/// <summary>
		/// The node and its subtree written as OCL text (see OclTextWriter); symbolTable is not
		/// needed for that and may be null.
		/// </summary>
		public string ReconstructOcl(object symbolTable)
		{
			return new OclTextWriter().Write(this);
		}

		/// <summary>
		/// Calls the visit method of the node's own class on the visitor.
		/// </summary>
		public abstract void AcceptVisitor(OclVisitor visitor);
	}
}
