using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// A UML meta attribute of a generated element (such as "association", "multiplicity" or
	/// "aggregation") and its value, which is a string, a type, an enum value, a bool or an int.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	public sealed class UmlMetaAttributeAttribute : Attribute {
		private readonly string m_Key;
		private object m_Value;
		private int m_Index = -1;

		/// <summary>The value is then given by the named argument value.</summary>
		public UmlMetaAttributeAttribute(string key) {
			m_Key = key;
		}

		public UmlMetaAttributeAttribute(string key, object value) {
			m_Key = key;
			m_Value = value;
		}

		public UmlMetaAttributeAttribute(string key, Type dataType) {
			m_Key = key;
			m_Value = dataType;
		}

		public string Key { get { return m_Key; } }

		public object Value { get { return m_Value; } }

		/// <summary>Settable form of Value, used as a named argument by generated code.</summary>
		public object value { get { return m_Value; } set { m_Value = value; } }

		/// <summary>-1 when not set.</summary>
		public int Index { get { return m_Index; } set { m_Index = value; } }
	}
}
