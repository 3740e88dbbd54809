/*
 * Default IPersistenceMapper that forwards each fetch, query, versioning, update and sync call,
 * out parameters included, to the inner mapper given at construction. Subclasses override the
 * virtual members they need to change and inherit the forwarding for the rest. Deriving from
 * MarshalByRefObject means that, across application domain boundaries, callers hold a proxy to the
 * instance rather than a copy.
 */
using System;
using Eco.Interfaces;
using Eco.Services;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Impl;
using Eco.Persistence.Connection;
using Eco.DataRepresentation;
using Eco.Framework;

namespace Eco.Persistence
{
  public class ChainedPersistenceMapperImplBase : MarshalByRefObject, IPersistenceMapper
  {

    /// <summary>
    /// Fixed at construction. ChainedPersistenceMapperBase reads it to hand the inner mapper back
    /// when this wrapper is returned.
    /// </summary>
    private IPersistenceMapper m_NextPersistenceMapper;

    public IPersistenceMapper NextPersistenceMapper
    {
      get { return m_NextPersistenceMapper; }
    }

    private ITypeSystemService m_TypeSystemService;

    public ITypeSystemService TypeSystemService
    {
      get { return m_TypeSystemService; }
    }

    public ChainedPersistenceMapperImplBase(
      ITypeSystemService typeSystemService,
      IPersistenceMapper nextPersistenceMapper)
    {
      m_TypeSystemService = typeSystemService;
      m_NextPersistenceMapper = nextPersistenceMapper;
    }

    /// <summary>
    /// memberIdList and fetchStrategy reach the next mapper unchanged; this layer does no
    /// filtering.
    /// </summary>
    public virtual void Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy)
    {
      this.NextPersistenceMapper.Fetch(idList, out datablock, memberIdList, fetchStrategy);
    }

    public virtual void FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset)
    {
      this.NextPersistenceMapper.FetchIDListWithCondition(condition, out result, maxResults, offset);
    }

    public virtual void FetchDatablockWithCondition(AbstractCondition condition, out Datablock result, int maxResults, int offset)
    {
      this.NextPersistenceMapper.FetchDatablockWithCondition(condition, out result, maxResults, offset);
    }

    public virtual void VersionForTime(DateTime clockTime, out int version)
    {
      this.NextPersistenceMapper.VersionForTime(clockTime, out version);
    }

    public virtual void TimeForVersion(int version, out DateTime clockTime)
    {
      this.NextPersistenceMapper.TimeForVersion(version, out clockTime);
    }

    public virtual bool SupportsSync
    {
      get
      {
        return this.NextPersistenceMapper.SupportsSync;
      }
    }

    /// <summary>
    /// All four out values come straight from the next mapper; an override that does not call
    /// through must assign each of them itself.
    /// </summary>
    public virtual void Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
    {
      this.NextPersistenceMapper.Update(datablock, precondition, out translationList, out version, out syncVersion, out result);
    }

    public virtual void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
    {
      this.NextPersistenceMapper.GetChangesSince(syncVersion, excludeList, out changes, out lastSyncVersion);
    }

    public virtual SyncVersion CurrentSyncVersion
    {
      get { return this.NextPersistenceMapper.CurrentSyncVersion; }
    }

  }
}
