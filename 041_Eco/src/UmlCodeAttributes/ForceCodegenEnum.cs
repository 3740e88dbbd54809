namespace Eco.UmlCodeAttributes {
	/// <summary>
	/// Summary description for forceCodegenEnum.
	/// </summary>
	public enum ForceCodegenEnum { DoAllNoMatterWhat, DoAllBasedOnTouchTime, DoAllBasedOnChecksum };
}
