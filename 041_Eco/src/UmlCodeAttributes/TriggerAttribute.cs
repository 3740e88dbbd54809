using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// Marks a generated method as a trigger of the class's state machine.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	public sealed class TriggerAttribute : Attribute {
	}
}
