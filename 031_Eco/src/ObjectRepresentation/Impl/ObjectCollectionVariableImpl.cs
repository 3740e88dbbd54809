using System;

using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// Changeable list of objects. While RemoveDeletedObjects is true (the default) the list is
  /// subscribed to each object it holds, and an object that gets deleted is taken out of the
  /// list.
  /// </summary>
  internal sealed class ObjectCollectionVariableImpl : ObjectCollectionImpl, IVariable
  {
    private bool m_RemoveDeletedObjects = true;
    private DeletionSubscriber m_DeletionSubscriber;

    public ObjectCollectionVariableImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, Object initialValue)
      : base(elementImplContext, umlCollectionType, initialValue)
    {
      SubscribeToAllObjects();
    }

    public ObjectCollectionVariableImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType)
      : this(elementImplContext, umlCollectionType, null)
    {}

    public ObjectCollectionVariableImpl(IElementImplContext elementImplContext, ObjectCollectionImpl value)
      : base(elementImplContext, value)
    {
      SubscribeToAllObjects();
    }

    public override Boolean ReadOnly
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// New objects can be made for a list typed to a class that is not abstract.
    /// </summary>
    public override Boolean SupportsAddNew
    {
      get
      {
        return UmlClass != null && !UmlClass.IsAbstract && ElementImplContext != null && ElementImplContext.ObjectFactoryService != null;
      }
    }

    public override Boolean RemoveDeletedObjects
    {
      get
      {
        return m_RemoveDeletedObjects;
      }
      set
      {
        if (value == m_RemoveDeletedObjects)
          return;
        m_RemoveDeletedObjects = value;
        if (value)
        {
          SubscribeToAllObjects();
          RemoveDeleted();
        }
        else if (m_DeletionSubscriber != null)
        {
          // The objects keep the subscriber until they publish next; deactivated, it then
          // reports itself inactive and is dropped.
          m_DeletionSubscriber.Deactivate();
          m_DeletionSubscriber = null;
        }
      }
    }

    protected override void ElementAdded(IElement element)
    {
      if (m_RemoveDeletedObjects)
        SubscribeToObject(element as IObject);
    }

    protected override void MajorChange()
    {
      SubscribeToAllObjects();
    }

    private ElementCollectionContentImpl Content
    {
      get
      {
        return ((ICollectionContentImplProvider)this).GetContent();
      }
    }

    private void SubscribeToAllObjects()
    {
      if (!m_RemoveDeletedObjects)
        return;
      ElementCollectionContentImpl content = Content;
      for (int i = 0; i < content.Count; i++)
        SubscribeToObject(content[i] as IObject);
    }

    private void SubscribeToObject(IObject obj)
    {
      if (obj == null)
        return;
      if (m_DeletionSubscriber == null)
        m_DeletionSubscriber = new DeletionSubscriber(this);
      obj.SubscribeToValue(m_DeletionSubscriber);
    }

    /// <summary>
    /// Takes the deleted objects out of the list, from the end so the indexes still to visit do
    /// not move.
    /// </summary>
    private void RemoveDeleted()
    {
      ElementCollectionContentImpl content = Content;
      for (int i = content.Count - 1; i >= 0; i--)
      {
        IObject obj = content[i] as IObject;
        if (obj != null && obj.Deleted)
        {
          InternalRemoveAt(i, true);
          content = Content;
        }
      }
    }

    private sealed class DeletionSubscriber : SubscriberAdapterBase
    {
      public DeletionSubscriber(ObjectCollectionVariableImpl list)
        : base(list)
      {}

      protected override void DoReceive(Object sender, EventArgs e, object actualSubscriber)
      {
        ObjectCollectionVariableImpl list = (ObjectCollectionVariableImpl)actualSubscriber;
        if (list.m_RemoveDeletedObjects)
          list.RemoveDeleted();
      }
    }
  }
}
