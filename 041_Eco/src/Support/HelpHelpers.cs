namespace Eco.Support
{
	/// <summary>
	/// The ids are public, static and not readonly, so any caller can reassign them for the whole
	/// process.
	/// </summary>
	public sealed class HelpHelpers
	{
		private HelpHelpers() { }

		/// <summary>
		/// Must stay declared above the ids. Static fields initialize in textual order, so an id
		/// declared earlier would read null and lose any prefix.
		/// </summary>
		private static string HelpALinkPrefix = "";

		///<summary>
		/// The help context id to display help for the 'OCL Client' UI.
		/// </summary>
		public static string hcOCLEditor = HelpALinkPrefix + "13331";

		///<summary>
		/// The help context id to display help for the 'Eco Space Designer' UI.
		/// </summary>
		public static string hcEcoSpaceDesignerForm = HelpALinkPrefix + "13332";

		///<summary>
		/// The help context id to display help for the 'Eco Package Selector' UI.
		/// </summary>
		public static string hcEcoPackageSelector = HelpALinkPrefix + "13333";

		///<summary>
		/// The help context id to display help for the 'Database Structure Evolution' UI.
		/// </summary>
		public static string hcEcoDbEvolutionForm = HelpALinkPrefix + "13335";

		///<summary>
		/// The help context id to display help for the 'Configure persistence structures for:' UI.
		/// </summary>
		public static string hcEcoConfigureCleanPSForm = HelpALinkPrefix + "13336";

		///<summary>
		/// The help context id to display help for the 'Referred ECO packages' UI.
		/// </summary>
		public static string hcReferredECOPackages = HelpALinkPrefix + "13337";

		///<summary>
		/// The help context id to display help for the 'Class Autoform Generation' UI.
		/// </summary>
		public static string hcCodegenAutoform = HelpALinkPrefix + "13338";

		///<summary>
		/// The help context id to display help for the 'Eco Prototyper' UI.
		/// </summary>
		public static string hcEcoPrototyper = HelpALinkPrefix + "13339";

	}
}
