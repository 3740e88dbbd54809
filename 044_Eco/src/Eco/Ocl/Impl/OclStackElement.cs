using System.Collections.Generic;
using Eco.Adapter.ZOQL;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// The value the OCL parser keeps on its stack for one grammar symbol: the token for a
	/// shifted terminal, or what a reduction built (a node, a list of elements, a name, a
	/// declarator, a range).
	/// </summary>
	public class OclStackElement : SSYaccStackElement
	{
		private int m_Offset;

		public OclStackElement(int offset)
		{
			m_Offset = offset;
		}

		/// <summary>
		/// Offset in the expression: the token's offset for a shifted terminal, else the offset
		/// the element was made with.
		/// </summary>
		public int Offset
		{
			get { return lexeme() != null ? lexeme().offset() : m_Offset; }
			set { m_Offset = value; }
		}

		/// <summary>
		/// The syntax tree node built for the symbol.
		/// </summary>
		public OclNode Node { get; set; }

		/// <summary>
		/// Elements of a list symbol (parameters, path name parts, expression lists).
		/// </summary>
		public List<OclStackElement> List { get; set; }

		/// <summary>
		/// The name of a name or declarator symbol.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The declared type (path name parts) of a declarator; null when none is written.
		/// </summary>
		public List<OclStackElement> DeclaratorTypeList { get; set; }

		public bool SimpleTypeSpecifierIsEnum { get; set; }

		/// <summary>
		/// First and last value of a range (a..b).
		/// </summary>
		public OclNode Start { get; set; }

		public OclNode Stop { get; set; }

		/// <summary>
		/// A copy that shares the node, lists and token.
		/// </summary>
		public OclStackElement Clone()
		{
			OclStackElement result = new OclStackElement(m_Offset);
			result.setLexeme(lexeme());
			result.Node = Node;
			result.List = List;
			result.Name = Name;
			result.DeclaratorTypeList = DeclaratorTypeList;
			result.SimpleTypeSpecifierIsEnum = SimpleTypeSpecifierIsEnum;
			result.Start = Start;
			result.Stop = Stop;
			return result;
		}
	}
}
