/*
 * Exposes a shared reference handle that web view syncing code can read.
 */
using Eco.Handles;


namespace Modlr.ModelEditor
{
  public interface IWebViewSyncing
  {
    ReferenceHandle SharedRHSpan { get; }
  }
}
