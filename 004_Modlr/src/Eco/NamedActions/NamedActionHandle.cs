namespace Eco.NamedActions
{
	public class NamedActionHandle
	{
		/// <summary>The divider groups of the named actions' menus.</summary>
		public static class ActionType
		{
			public const string SHOW = "SHOW";
		}
	}
}
