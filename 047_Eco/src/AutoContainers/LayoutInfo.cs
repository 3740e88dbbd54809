/*
 * Declares integer layout constants: four-unit margins on each side and gaps between items, a
 * nudge of two, and a nesting offset of eight.
 */
namespace Eco.AutoContainers
{
  public static class LayoutInfo
  {
    public const int RightMargin=4;
    public const int LeftMargin=4;
    public const int TopMargin=4;
    public const int BottomMargin=4;

    public const int VerticalSpace=4;
    public const int HorizontalSpace=4;
		
    public const int Nudge=2;


		public const int PanelNestingSpace=8;
  }
}
