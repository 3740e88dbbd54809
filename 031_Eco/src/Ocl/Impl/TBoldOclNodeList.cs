using System.Collections.Generic;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// The ordered child nodes of an OCL node (operation arguments, collection literal elements,
	/// qualifiers). Null items are kept: an operation without context has a null first argument
	/// until the type check fills it in.
	/// </summary>
	public class TBoldOclNodeList
	{
		private readonly List<OclNode> m_List = new List<OclNode>();

		public OclNode this[int index]
		{
			get { return m_List[index]; }
			set { m_List[index] = value; }
		}

		public int Count()
		{
			return m_List.Count;
		}

		public void Add(OclNode node)
		{
			m_List.Add(node);
		}
	}
}
