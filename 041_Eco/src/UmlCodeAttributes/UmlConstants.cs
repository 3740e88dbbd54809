namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// Element kinds that generated code passes to UmlElementAttribute.
	/// </summary>
	public static class UmlConstants {
		public const string AssociationEnd = "AssociationEnd";
	}
}
