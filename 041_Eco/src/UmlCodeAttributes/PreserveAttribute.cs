using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// Asks linkers and obfuscators to keep the marked code, which is reached by reflection. AllMembers
	/// keeps every member of a type; Conditional keeps it only when the enclosing type is kept.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute {
		public PreserveAttribute() { }

		public PreserveAttribute(bool allMembers, bool conditional) {
			AllMembers = allMembers;
			Conditional = conditional;
		}

		public bool AllMembers { get; set; }

		public bool Conditional { get; set; }
	}
}
