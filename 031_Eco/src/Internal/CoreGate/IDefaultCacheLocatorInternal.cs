/*
 * Exposes a locator's raw member contents, its object id and its UML class.
 */
using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Internal.CoreGate
{
  public interface IDefaultCacheLocatorInternal
  {
    object[] Contents { get; set; }
    ObjectId ObjectId { get; set; }
    IClass UmlClass { get; }
  }
}
