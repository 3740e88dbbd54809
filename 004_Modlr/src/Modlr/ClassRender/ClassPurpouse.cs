/*
 * Enumerates the roles a rendered class can take; main is the zero value and the default.
 */
namespace Modlr.ClassRender
{
  public enum ClassPurpouse
  {
    main,
    super,
    sub,
    link,
    linkclass,
  }
}
