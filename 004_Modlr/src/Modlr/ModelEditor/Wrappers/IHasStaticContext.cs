/*
 * Lets an object hand out the IStaticContext it works against.
 */
using Eco.Services;

namespace Modlr.ModelEditor.Wrappers
{
  public interface IHasStaticContext
  {
    IStaticContext GetStaticContext();
  }
}
