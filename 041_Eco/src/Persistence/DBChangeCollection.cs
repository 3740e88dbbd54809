using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Eco.DataRepresentation;

namespace Eco.Persistence
{
    /// <summary>
    /// A collection of DBChange objects.
    /// </summary>
    [Serializable]
    [DataContract]
  public sealed class DBChangeCollection : IEnumerable
  {
    /// <summary>
    /// Gets or sets the dbchanges in a list.
    /// </summary>
    [DataMember]
    public List<DBChange> List
    {
      // The collection is either in list form or dictionary form, never both. Reading List
      // collapses the dictionary back into a list, in the dictionary's value order.
      get
      {
        Strip();
        return m_List;
      }
      set
      {
        m_List = value;
        m_Hashtable = null;
      }
    }
    private List<DBChange> m_List;

    /// <summary>
    /// Convert into List delivery only.
    /// </summary>
    public void Strip()
    {
      if (m_Hashtable != null)
      {
        m_List = new List<DBChange>(m_Hashtable.Values);
        m_Hashtable = null;
      }
    }

    private Dictionary<ObjectId, DBChange> EnsuredHashTable
    {
      get
      {
        // The dictionary is rebuilt lazily from the list and the list is dropped. Duplicate
        // ObjectIds in an assigned list throw ArgumentException here.
        if (m_Hashtable == null)
        {
          m_Hashtable = new Dictionary<ObjectId, DBChange>();
          if (m_List != null)
          {
            foreach (DBChange i in m_List)
              m_Hashtable.Add(i.ObjectId, i);
          }
          m_List = null;
        }
        return m_Hashtable;

      }
    }
    private Dictionary<ObjectId, DBChange> m_Hashtable;


    /// <summary>
    /// This indexer behaves as a Get method,
    /// it returns the DBChange for the requested id, creating and adding a new one if none exists.
    /// Set is not supported.
    /// </summary>
    public DBChange this[ObjectId id]
    {
      get
      {
        DBChange result = null;
        // A missing id adds a new empty change (kind None), so this indexer always returns
        // non-null and grows Count as a side effect.
        if (!EnsuredHashTable.TryGetValue(id, out result))
        {
          result = new DBChange(id);
          Add(result);              
        }
        return result;
      }
    }

    /// <summary>
    /// Either get an existing DBChange with given ObjectId, or create a new one.
    /// </summary>
    /// <param name="id">Id of the DBChange</param>
    /// <returns>Existing or new DBChange</returns>
    public DBChange GetEnsured(ObjectId id)
    {
      DBChange result = this[id];
      if (result == null)
      {
        result = new DBChange(id);
        EnsuredHashTable[id] = result;
      }
      return result;
    }

    /// <summary>
    /// Add DBChange to collection, system ignores an add if a change already exists for the same object.
    /// </summary>
    /// <param name="change">The change being added.</param>
    public void Add(DBChange change)
    {
      if (change == null)
        throw new System.ArgumentNullException("change");
      if (EnsuredHashTable.ContainsKey(change.ObjectId))
      {
        // When a change for the object already exists, only the kind is merged and the higher
        // ChangeKind wins (for example, ObjectDeleted 4 over MembersChanged 2). The incoming
        // MemberIds are not merged.
        if (EnsuredHashTable[change.ObjectId].Kind < change.Kind)
          EnsuredHashTable[change.ObjectId].Kind = change.Kind;
      }
      else
        EnsuredHashTable.Add(change.ObjectId, change);
    }


    /// <summary>
    /// Implementation of IEnumerable
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetEnumerator()
    {
      // Enumeration and Count force dictionary form, so a following read of List rebuilds the
      // list.
      return EnsuredHashTable.Values.GetEnumerator();
    }

    /// <summary>
    /// Returns the number of changes
    /// </summary>
    public int Count
    {
      get
      {
        return EnsuredHashTable.Count;
      }
    }

    /// <summary>
    /// When true, this flag means we want all objects of same type returned, not just these
    /// </summary>
   [DataMember]
    public bool All
    {
      get
      {
        return m_All;
      }
      set
      {
        m_All = value;
      }
    }
    private bool m_All;
  }
}
