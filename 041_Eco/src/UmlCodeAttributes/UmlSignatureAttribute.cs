using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// The signature of a generated member as it was in the model: its name, its type and the header
	/// line with the member's settings.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class UmlSignatureAttribute : Attribute {
		private readonly string m_Name;

		public UmlSignatureAttribute(string name) {
			m_Name = name;
		}

		public string Name { get { return m_Name; } }

		public string Type { get; set; }

		public string Header { get; set; }
	}
}
