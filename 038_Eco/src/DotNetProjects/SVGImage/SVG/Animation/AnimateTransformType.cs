/*
 * Names the transform kinds an SVG animation can apply, including skew along either axis.
 */
namespace DotNetProjects.SVGImage.SVG.Animation
{
    public enum AnimateTransformType
    {
        Translate,
        Scale,
        Rotate,
        SkewX,
        SkewY,
    }
}
