/*
 * Chooses whether project lists keep all projects, only Silverlight ones, or only others.
 */
namespace Eco.Modlr.VisualStudioSupport
{
  public enum FilterProjects
  {
    NoFilter,
    OnlySilverlight,
    OnlyNonSilverlight
  }
}
