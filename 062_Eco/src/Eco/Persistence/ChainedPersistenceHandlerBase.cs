/*
 * Forwards every IPersistenceHandler call, property read and event subscription unchanged to
 * NextPersistenceHandler, so an instance acts as a pass-through link in a handler chain.
 * Subclasses override the virtual members to intercept some calls and let the rest fall through.
 * The type system given to the constructor is only stored for them. NextPersistenceHandler must be
 * assigned before use, because every forwarding member dereferences it.
 */
using System;
using System.Collections.Generic;
using Eco.Cache;
using Eco.Framework;
using Eco.UmlRt;
using Eco.DataRepresentation;

namespace Eco.Persistence
{
  public class ChainedPersistenceHandlerBase : IPersistenceHandler
  {
    private IEcoTypeSystem m_TypeSystem;
    private IPersistenceHandler m_NextPersistenceHandler;

    protected IEcoTypeSystem TypeSystem
    {
      get { return m_TypeSystem; }
    }

    public ChainedPersistenceHandlerBase(IEcoTypeSystem typeSystem)
    {
      m_TypeSystem = typeSystem;
    }

    /// <summary>
    /// Can be set after construction; while it is null, every forwarding member throws
    /// NullReferenceException.
    /// </summary>
    public IPersistenceHandler NextPersistenceHandler
    {
      get { return m_NextPersistenceHandler; }
      set { m_NextPersistenceHandler = value; }
    }

    public virtual ICollection<Locator> FetchLinksWithObjects(ICollection<Locator> objects, IAssociationEnd assocEnd)
    {
      return this.NextPersistenceHandler.FetchLinksWithObjects(objects, assocEnd);
    }

    public virtual int MaxSavedVersion
    {
      get { return this.NextPersistenceHandler.MaxSavedVersion; }
    }

    public virtual System.DateTime TimeForVersion(int version)
    {
      return this.NextPersistenceHandler.TimeForVersion(version);
    }

    public virtual int VersionAtTime(System.DateTime time)
    {
      return this.NextPersistenceHandler.VersionAtTime(time);
    }

    public virtual void Fetch(ICollection<Locator> locators, IStructuralFeature[] members, FetchStrategy FetchStrategy)
    {
      this.NextPersistenceHandler.Fetch(locators,members,FetchStrategy);
    }

    public virtual ICollection<Locator> GetAllWithCondition(AbstractCondition condition, int maxAnswers, int offset)
    {
      return this.NextPersistenceHandler.GetAllWithCondition(condition, maxAnswers, offset);
    }

    public virtual Datablock GetValueWithCondition(AbstractCondition condition, int maxAnswers, int offset)
    {
      return this.NextPersistenceHandler.GetValueWithCondition(condition, maxAnswers, offset);
    }

    public virtual void UpdateDatabaseWithList(ICollection<Locator> locators)
    {
      this.NextPersistenceHandler.UpdateDatabaseWithList(locators);
    }

    /// <summary>
    /// This member, IsPersistent and SupportsSync are not virtual, so subclasses cannot override
    /// them and they always reach the next handler.
    /// </summary>
    public void SuspectExternalUpdateInvalidate(ICollection<Locator> locators)
    {
      this.NextPersistenceHandler.SuspectExternalUpdateInvalidate(locators);
    }

    public bool IsPersistent
    {
      get { return this.NextPersistenceHandler.IsPersistent; }
    }

    public bool SupportsSync
    {
      get { return this.NextPersistenceHandler.SupportsSync; }
    }

    public virtual void RetrieveChanges(out DBChangeCollection ignoredChanges)
    {
      this.NextPersistenceHandler.RetrieveChanges(out ignoredChanges); 
    }

    /// <summary>
    /// Subscriptions are stored on the next handler, which raises the events itself. If
    /// NextPersistenceHandler is replaced after subscribing, existing handlers stay on the old link
    /// and remove targets the new one.
    /// </summary>
    public virtual event LocatorArrayEventHandler ObjectsUpdated
    {
      add { this.NextPersistenceHandler.ObjectsUpdated += value; }
      remove { this.NextPersistenceHandler.ObjectsUpdated -= value; }
    }

    public virtual event System.EventHandler<Framework.PreviewFetchedDataBlockArgs> OnPreviewFetchedDataBlock
    {
      add { this.NextPersistenceHandler.OnPreviewFetchedDataBlock += value; }
      remove { this.NextPersistenceHandler.OnPreviewFetchedDataBlock -= value; }
    }
  }
}
