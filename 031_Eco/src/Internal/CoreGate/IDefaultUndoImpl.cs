/*
 * Undo contract that exposes an undoable cache and an undo service, switches on and off and
 * serializes to streams. It also takes provider and cache references and offers an ObjectsUpdated
 * handler shaped like an event handler.
 */
using Eco.Cache;
using Eco.Framework;
using Eco.Services;
using System.IO;

namespace Eco.Internal.CoreGate
{
  public interface IDefaultUndoImpl
  {
    ICache UndoableCache { get; }
    IUndoService UndoService { get; }

    void Activate();
    void Deactivate();
    
    void Serialize(Stream target, EcoSpaceSerializationConfig config);
    void Deserialize(Stream source);

    Eco.Framework.IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }
    Eco.Cache.ICache Cache { get; set; }

    void ObjectsUpdated(object sender, Eco.Framework.LocatorCollectionEventArgs args);
  }
}
