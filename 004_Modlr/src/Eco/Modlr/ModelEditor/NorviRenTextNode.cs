using System.Collections.Generic;

namespace Eco.Modlr.ModelEditor
{
	/// <summary>
	/// One node of a model element written as NorviRenText: "Classifier Key{...}". A structure node
	/// (ValueWhenNoNodes null) holds its children in ValueAsNodes; an attribute node holds its text
	/// in ValueWhenNoNodes. A node without Key is only a holder of its children.
	/// </summary>
	public class NorviRenTextNode
	{
		private readonly List<NorviRenTextNode> _valueAsNodes = new List<NorviRenTextNode>();

		public string Key { get; set; }

		public string Classifier { get; set; }

		public string ValueWhenNoNodes { get; set; }

		public List<NorviRenTextNode> ValueAsNodes
		{
			get { return _valueAsNodes; }
		}

		/// <summary>
		/// The value as it is written between the braces: backslash, '{' and '}' get a backslash
		/// in front, so a brace in the text does not end the value.
		/// </summary>
		public string ValueWhenNoNodes_EscapedCurlyBrace
		{
			get
			{
				if (ValueWhenNoNodes == null)
					return null;
				return ValueWhenNoNodes.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
			}
		}
	}
}
