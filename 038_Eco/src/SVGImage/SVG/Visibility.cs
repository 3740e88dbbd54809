/*
 * Two-state visibility for SVG content; Visible is the default zero value.
 */
namespace SVGImage.SVG
{
    public enum Visibility
    {
        Visible, Hidden
    }
}
