using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// Marks a class as an EcoSpace, so that designers and tools can find it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class EcoSpaceAttribute : Attribute {
		public EcoSpaceAttribute() { }
	}
}
