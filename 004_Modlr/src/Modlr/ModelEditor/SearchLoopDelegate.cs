/*
 * Declares two callbacks that each take a SearchInfo, one for the search loop and one for showing
 * results.
 */
namespace Modlr.ModelEditor
{
  public delegate void SearchLoopDelegate(SearchInfo searchInfo);

  public delegate void SearchShowResultsDelegate(SearchInfo searchInfo);
}
