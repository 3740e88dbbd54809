/*
 * Enumerates the roles of lines between rendered classes; super2sub is the zero value and the
 * default.
 */
namespace Modlr.ClassRender
{
  public enum LinePurpouse
  {
    super2sub,
    sub2super,
    link,
    innerlink,
  }
}
