/*
 * Declares a parameterless callback for signalling that something changed.
 */
namespace Modlr.ModelEditor.Wrappers
{
  public delegate void NotifyChanged();
}
