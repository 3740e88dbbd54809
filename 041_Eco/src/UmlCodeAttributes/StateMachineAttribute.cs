using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// A state machine of a generated class, as the XML of its transport form.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class StateMachineAttribute : Attribute {
		private readonly string m_Value;

		public StateMachineAttribute(string value) {
			m_Value = value;
		}

		/// <summary>The form the code generator writes: the state machine's name and its transport XML.</summary>
		public StateMachineAttribute(string name, string value) {
			m_Name = name;
			m_Value = value;
		}

		private readonly string m_Name;

		public string Name { get { return m_Name; } }

		public string Value { get { return m_Value; } }
	}
}
