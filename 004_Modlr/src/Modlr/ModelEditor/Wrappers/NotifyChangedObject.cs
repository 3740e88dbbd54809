/*
 * Declares a change callback that receives the changed object typed as a plain object.
 */
namespace Modlr.ModelEditor.Wrappers
{
  public delegate void NotifyChangedObject(object changedObject);
}
