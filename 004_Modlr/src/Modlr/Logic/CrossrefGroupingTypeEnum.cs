/*
 * Enumerates how cross-references are grouped; Undefined is the zero value and the default.
 */
namespace Modlr.Logic
{
  public enum CrossrefGroupingTypeEnum
  {
    Undefined,
    ViewModelOwned,
    ClassOwned,
    AccessGroup,
    GlobalAction,
  }
}
