/*
 * Event-argument classes for persistence-layer hooks. They carry a view-model query condition with
 * the type system; a stream-fetch condition with fields for a result datablock and result ids; a
 * server-side view-model name; and a cache condition with its mapper, database id and result list.
 */
using System;
using Eco.Framework;
using Eco.Services;
using Eco.Persistence.Impl;
using Eco.Ocl.Impl;
using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Persistence
{
  /// <summary>
  /// Argument for event handlers that can to do all or part of a extended persistence handler query
  /// </summary>
  public class OnFetchViewModel_StartQueryArgs : EventArgs
  {
    public ViewModelCondition Condition;
    public IEcoTypeSystem TypeSystem;
  }

  public class OnFetchViewModel_StreamFetchArgs : EventArgs
  {
    public ViewModelStreamFetchCondition Condition;
    public Datablock ResultDatablock;
    public ObjectIdList ResultIds;
    public IEcoTypeSystem TypeSystem;
  }


  public class OnRunServerSideViewModelFetchArgs : EventArgs
  {
    public string ServerSideViewModelName;
  }

  /// <summary>
  /// Exposes auto-properties, whereas the other three classes use public fields.
  /// </summary>
  public class OnHandleNorviRenCacheConditionArgs : EventArgs
  {
    public NorviRenCacheCondition NorviRenCacheCondition { get; set; }
    public SystemPersistenceMapper SystemPersistenceMapper { get; set; }
    public string DbId { get; set; }
    public ObjectIdList ResultList { get; set; }
  }

}
