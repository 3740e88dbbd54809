namespace Modlr.Logic
{
	/// <summary>The commands the editor's tree and toolbox drag onto a diagram as text: a new class, or a new start, plain or final state on a state diagram.</summary>
	public static class DragActionData
	{
		public const string ADDCLASS = "ADDCLASS";
		public const string ADDSTARTSTATE = "ADDSTARTSTATE";
		public const string ADDSTATE = "ADDSTATE";
		public const string FINALSTATE = "FINALSTATE";

		public static bool IsValidCommand(string s)
		{
			return s == ADDCLASS || s == ADDSTARTSTATE || s == ADDSTATE || s == FINALSTATE;
		}
	}
}
