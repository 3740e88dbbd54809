/*
 * Pass-through IPersistenceService that forwards object-space persistence work to
 * NextPersistenceService: updates, refresh, change retrieval and application, condition queries,
 * loading and unloading, range and relation ensuring, sync, and invalidation events. Subclasses
 * override the virtual members to add behaviour and leave the rest delegated. Each member reads
 * the backing field directly, so NextPersistenceService must be assigned before anything is used.
 */
using System;
using System.Collections.Generic;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Framework;
using Eco.DataRepresentation;
using Eco.Cache;

namespace Eco.Persistence
{
  public class ChainedPersistenceServiceBase : IPersistenceService
  {
    /// <summary>
    /// Null until assigned; every forwarding member throws NullReferenceException before then.
    /// </summary>
    private IPersistenceService nextPersistenceService;

    public IPersistenceService NextPersistenceService
    {
      get { return nextPersistenceService; }
      set { nextPersistenceService = value; }
    }


    /// <summary>
    /// The type argument is passed on explicitly, so the next service sees the same T.
    /// </summary>
    public virtual void UpdateDatabaseWithList<T>(IEnumerable<T> list)
      where T:IEcoObject
    {
      this.nextPersistenceService.UpdateDatabaseWithList<T>(list);
    }

    public virtual bool SupportsSync
    {
      get
      {
        return this.nextPersistenceService.SupportsSync;
      }
    }

    public virtual void Refresh(bool fetchValues)
    {
      this.nextPersistenceService.Refresh(fetchValues);
    }

    /// <summary>
    /// The two RetrieveChanges overloads are forwarded separately, so overriding one leaves the
    /// other going straight to the next service.
    /// </summary>
    public virtual void RetrieveChanges(out DBChangeCollection ignoredChanges)
    {
      this.nextPersistenceService.RetrieveChanges(out ignoredChanges);
    }

    public virtual void RetrieveChanges()
    {
      this.nextPersistenceService.RetrieveChanges();
    }

    public virtual Eco.Services.IChange[] GetChanges()
    {
      return this.nextPersistenceService.GetChanges();
    }

    public virtual void ApplyAllChanges()
    {
      this.nextPersistenceService.ApplyAllChanges();
    }

    public virtual IObjectList GetAllWithCondition(AbstractCondition condition)
    {
      return this.nextPersistenceService.GetAllWithCondition(condition);
    }

    /// <summary>
    /// Overloads are independent here as well; the parameterless-paging overload above does not
    /// route through this one.
    /// </summary>
    public virtual IObjectList GetAllWithCondition(AbstractCondition condition, int maxAnswers, int offset)
    {
      return this.nextPersistenceService.GetAllWithCondition(condition, maxAnswers, offset);
    }

    public virtual Datablock GetObjectsWithCondition(AbstractCondition condition, int maxAnswers, int offset)
    {
      return this.nextPersistenceService.GetObjectsWithCondition(condition, maxAnswers, offset);
    }

    public virtual IElement GetValueWithCondition(AbstractCondition condition, int maxAnswers, int offset, Eco.UmlRt.IClassifier resultType)
    {
      return this.nextPersistenceService.GetValueWithCondition(condition, maxAnswers, offset, resultType);
    }

    public virtual IElementCollection GetTuplesWithCondition(AbstractCondition condition, int maxAnswers, int offset, Eco.UmlRt.IClassifier resultType)
    {
      return this.nextPersistenceService.GetTuplesWithCondition(condition, maxAnswers, offset, resultType);
    }

    public virtual void EnsureEnclosure(IObjectList objectList)
    {
      this.nextPersistenceService.EnsureEnclosure(objectList);
    }

    public virtual void Unload<T>(IEnumerable<T> objects)
      where T: IEcoObject
    {
      this.nextPersistenceService.Unload<T>(objects);
    }

    public virtual void DiscardChanges<T>(IEnumerable<T> objects)
      where T: IEcoObject
    {
      this.nextPersistenceService.DiscardChanges<T>(objects);
    }

    public virtual bool IsLoaded(Eco.ObjectRepresentation.IEcoObject obj)
    {
      return this.nextPersistenceService.IsLoaded(obj);
    }

    /// <summary>
    /// fromIndex and toIndex are passed on as given; no range checking is done at this layer.
    /// </summary>
    public virtual void EnsureRange(Eco.ObjectRepresentation.IObjectList objects, int fromIndex, int toIndex)
    {
      this.nextPersistenceService.EnsureRange(objects, fromIndex, toIndex);
    }

    public virtual bool IsRangeEnsured(Eco.ObjectRepresentation.IObjectList objects, int fromIndex, int toIndex)
    {
      return this.nextPersistenceService.IsRangeEnsured(objects, fromIndex, toIndex);
    }

    public virtual void EnsureObject(IObjectInstance obj)
    {
      this.nextPersistenceService.EnsureObject(obj);
    }

    public virtual IObjectList EnsureRelatedObjects<T>(IEnumerable<T> objects, string memberName)
      where T: IEcoObject
    {
      return this.nextPersistenceService.EnsureRelatedObjects<T>(objects, memberName);
    }

    public virtual IObjectList EnsureRelatedObjects<T>(IEnumerable<T> objects, IAssociationEnd assocEnd)
      where T: IEcoObject
    {
      return this.nextPersistenceService.EnsureRelatedObjects<T>(objects, assocEnd);
    }

    public virtual bool IsPersistent
    {
      get
      {
        return this.nextPersistenceService.IsPersistent;
      }
    }

    /// <summary>
    /// An explicit interface implementation, so PageSize is reachable only through an
    /// IPersistenceService reference and cannot be overridden. Both get and set go to the next
    /// service, so this link keeps no page size of its own.
    /// </summary>
    int Eco.Services.IPersistenceService.PageSize
    {
      get
      {
        return this.nextPersistenceService.PageSize;
      }
      set
      {
        this.nextPersistenceService.PageSize = value;
      }
    }
    
    public virtual void SuspectExternalUpdateInvalidate<T>(IEnumerable<T> list)
      where T:IEcoObject
    {
      this.nextPersistenceService.SuspectExternalUpdateInvalidate(list);
    }

    #region IPersistenceService Members

    /// <summary>
    /// This member and those after it are not virtual, so subclasses cannot change how they are
    /// forwarded.
    /// </summary>
    public DateTime LatestServerRestartDiscovered
    {
      get { return this.nextPersistenceService.LatestServerRestartDiscovered; }
    }


    /// <summary>
    /// secsapart is passed through unchanged, and the returned flag comes entirely from the next
    /// service.
    /// </summary>
    public bool RefreshSafePeriodic(int secsapart)
    {
      return this.nextPersistenceService.RefreshSafePeriodic(secsapart);
    }

    /// <summary>
    /// Handlers are attached to the next service, which raises the event. Reassigning
    /// NextPersistenceService after subscribing leaves them on the former service.
    /// </summary>
    public event EventHandler InvalidationsDone
    {
      add { this.nextPersistenceService.InvalidationsDone += value; }
      remove { this.nextPersistenceService.InvalidationsDone -= value; }
    }

    public event EventHandler<InvalidateByRealtimeDoneArgs> InvalidateByRealtimeDone
    {
      add { this.nextPersistenceService.InvalidateByRealtimeDone += value; }
      remove { this.nextPersistenceService.InvalidateByRealtimeDone -= value; }
    }

    #endregion
  }
}
