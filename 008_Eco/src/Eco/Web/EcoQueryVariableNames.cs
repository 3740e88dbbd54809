/*
 * Holds string constants that name request variables; each value equals its constant's name, so a
 * key is spelled the same wherever it is read or written.
 */
namespace Eco.Web
{
	public class EcoQueryVariableNames
	{
		public const string RootId = "RootId";
		public const string OwnerId = "OwnerId";
		public const string OwnerProperty = "OwnerProperty";
		public const string Class = "Class";
		public const string Create = "Create";
		public const string DeleteId = "DeleteId";
		public const string UnlinkId = "UnlinkId";
		public const string LinkId = "LinkId";
		public const string Expand = "Expand";
		public const string Collapse = "Collapse";
		public const string OwnerParameter = "OwnerParameter";
	}
}
