using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// A tagged value of a generated element.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	public sealed class UmlTaggedValueAttribute : Attribute {
		private string m_Key;
		private string m_Value;

		/// <summary>The value is then given by the named argument Value or value.</summary>
		public UmlTaggedValueAttribute(string key) {
			m_Key = key;
		}

		public UmlTaggedValueAttribute(string key, string value) {
			m_Key = key;
			m_Value = value;
		}

		public string Key { get { return m_Key; } set { m_Key = value; } }

		public string Value { get { return m_Value; } set { m_Value = value; } }

		/// <summary>Same as Value; generated code uses both spellings as named arguments.</summary>
		public string value { get { return m_Value; } set { m_Value = value; } }
	}
}
