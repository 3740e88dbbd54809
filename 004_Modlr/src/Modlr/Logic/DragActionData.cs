namespace Modlr.Logic
{
	/// <summary>The commands the editor's tree and toolbox drag onto a diagram as text.</summary>
	public static class DragActionData
	{
		public const string ADDCLASS = "ADDCLASS";

		public static bool IsValidCommand(string s)
		{
			return s == ADDCLASS;
		}
	}
}
