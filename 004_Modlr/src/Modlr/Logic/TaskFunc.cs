/*
 * Declares parameterless callback types: one returns a Task the caller can await, and the other
 * returns nothing.
 */
using System.Threading.Tasks;

namespace Modlr.Logic
{
  public delegate Task TaskFunc();

  public delegate void VoidFunc();
}
