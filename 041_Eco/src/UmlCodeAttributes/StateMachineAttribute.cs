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

		public string Value { get { return m_Value; } }
	}
}
