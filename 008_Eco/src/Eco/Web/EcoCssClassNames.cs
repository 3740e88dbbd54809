/*
 * Gathers the CSS class names used by the generated form tables, cells, links, buttons and
 * headers, so markup and style sheets share one set of string constants.
 */
namespace Eco.Web
{
	/// <summary>
	/// Being const, these values are compiled into calling code, so changing one needs that code
	/// rebuilt.
	/// </summary>
	public class EcoCssClassNames
	{
		public const string EcoAutoFormMainTable = "EcoAutoFormMainTable";
		public const string EcoAutoFormControlCell = "EcoAutoFormControlCell";
		public const string EcoAutoFormTable = "EcoAutoFormTable";
		public const string EcoAutoFormLabelCell = "EcoAutoFormLabelCell";
		public const string EcoAutoFormObjectLink = "EcoAutoFormObjectLink";
		public const string EcoAutoFormActionLink = "EcoAutoFormActionLink";
		public const string EcoAutoFormParameterHeaderCell = "EcoAutoFormParameterHeaderCell";
		public const string EcoAutoFormMethodButton = "EcoAutoFormMethodButton";
		public const string EcoAutoFormButton = "EcoAutoFormButton";
		public const string EcoAutoFormControl = "EcoAutoFormControl";
		public const string EcoAutoFormTitleCell = "EcoAutoFormTitleCell";
		public const string EcoAutoFormMultiLinkHeaderCell = "EcoAutoFormMultiLinkHeaderCell";
		public const string EcoAutoFormHeaderCell = "EcoAutoFormHeaderCell";
		public const string EcoAutoFormHeaderLabelCell = "EcoAutoFormHeaderLabelCell";
		public const string EcoAutoFormHeaderButtonCell = "EcoAutoFormHeaderButtonCell";
		public const string EcoAutoFormHeaderLabel = "EcoAutoFormHeaderLabel";
		public const string EcoAutoFormHeaderButton = "EcoAutoFormHeaderButton";
		public const string EcoAutoFormStateTable = "EcoAutoFormHeaderLabelCell";
	}
}
