using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// Marks a generated class, member or package as an element of the model. Kind is the kind of element
	/// ("AssociationEnd", "Association", "Package"; empty for classes and attributes), Id its model id and
	/// Index the loopback index of a member.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class UmlElementAttribute : Attribute {
		private string m_Id = "";
		private string m_Kind = "";
		private int m_Index = -1;

		public UmlElementAttribute() { }

		/// <summary>
		/// Older generated code passes the element's id here, newer code its kind; a value that reads as
		/// a Guid is taken as the id.
		/// </summary>
		public UmlElementAttribute(string kindOrId) {
			Guid guid;
			if (kindOrId != null && Guid.TryParse(kindOrId, out guid))
				m_Id = kindOrId;
			else
				m_Kind = kindOrId ?? "";
		}

		public UmlElementAttribute(string id, int index) {
			m_Id = id ?? "";
			m_Index = index;
		}

		public UmlElementAttribute(string id, string kind) {
			m_Id = id ?? "";
			m_Kind = kind ?? "";
		}

		public string Kind { get { return m_Kind; } }

		public string Id { get { return m_Id; } set { m_Id = value ?? ""; } }

		/// <summary>-1 when not set.</summary>
		public int Index { get { return m_Index; } set { m_Index = value; } }

		public bool IsAssociation { get; set; }
	}
}
