/*
 * Enumerates size classes for a placed shape, from small up to dominator.
 */
namespace Modlr.ModelEditor.Wrappers
{
  public enum PlacedShapeSize
  {
    small,
    normal,
    large,
    reallylarge,
    dominator,
  }
}
