using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// Marks a generated member as a signal of the model.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class SignalAttribute : Attribute {
	}
}
