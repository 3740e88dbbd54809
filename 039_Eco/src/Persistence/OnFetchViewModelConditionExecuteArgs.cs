/*
 * Event arguments that carry a view model condition, a result limit, an offset and a type system,
 * plus fields for result ids and a datablock.
 */
using System;
using Eco.Ocl.Impl;
using Eco.UmlRt;
using Eco.DataRepresentation;

namespace Eco.Persistence
{
  public class OnFetchViewModelConditionExecuteArgs : EventArgs
  {
    public ViewModelCondition Condition;
    public ObjectIdList ResultList;
    public Datablock ResultDatablock;
    public int MaxResults;
    public int Offset;
    public IEcoTypeSystem TypeSystem;
  }
}
