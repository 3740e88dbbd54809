using Eco.ObjectRepresentation;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Base of the nodes of a parsed OCL expression. After evaluation a node holds its value as
	/// an element, either one made for the node (owned; the node may change it) or one that
	/// belongs elsewhere, such as a member of an object (referenced; changing it changes the
	/// object).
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
		/// Sets a value made for this node.
		/// </summary>
		public void SetOwnedElement(IElement element)
		{
			m_Element = element;
			m_OwnsValue = element != null;
		}

		/// <summary>
		/// Sets a value that belongs elsewhere.
		/// </summary>
		public void SetReferenceElement(IElement element)
		{
			m_Element = element;
			m_OwnsValue = false;
		}
	}
}
