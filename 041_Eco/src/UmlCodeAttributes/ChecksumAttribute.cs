using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// The checksum of the model element a class or member was generated from, so that code generation
	/// can tell whether the element changed since.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class ChecksumAttribute : Attribute {
		public ChecksumAttribute() { }

		public ChecksumAttribute(int checksum) {
			Checksum = checksum;
		}

		public int Checksum { get; set; }
	}
}
