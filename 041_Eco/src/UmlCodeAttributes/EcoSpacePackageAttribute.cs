using System;

namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// Names a package class (marked [UmlElement("Package")]) whose classes belong to the model of the
	/// EcoSpace class it is put on; one attribute per package.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class EcoSpacePackageAttribute : Attribute {
		private readonly Type m_Package;

		public EcoSpacePackageAttribute(Type package) {
			m_Package = package;
		}

		public Type Package { get { return m_Package; } }
	}
}
