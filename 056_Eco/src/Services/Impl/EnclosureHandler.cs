/*
 * Extends a list of locators due to be saved with the other persistent, dirty objects whose stored
 * link data changes together with them. For each listed locator it walks the association ends of
 * its class. For modified single links it adds the new target and the previous targets, and for a
 * deleted object it adds its former partners. The loop rereads the list's count, so added locators
 * are examined in turn and the enclosure closes transitively. In validate mode the list is left
 * untouched, scanning stops once an addition would be needed, and the result is false.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Eco.UmlRt;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework;

namespace Eco.Services.Impl
{ 
  internal class EnclosureHandler
  {
    private readonly ICache m_Cache;
    private readonly List<Locator> m_LocatorList;
    private readonly bool m_ValidateOnly;

    private bool m_ListIsModified;
    
    /// <summary>
    /// Holds both the original and the added locators, so membership tests do not scan the list.
    /// </summary>
    private readonly Dictionary<Locator, Locator> m_LocatorHash = new Dictionary<Locator, Locator>();

    private EnclosureHandler(ICache cache, List<Locator> locatorList, bool validateOnly)
    {
      m_Cache = cache;
      m_LocatorList = locatorList;
      m_ValidateOnly = validateOnly;
      foreach (Locator locator in locatorList)
        m_LocatorHash[locator] = locator;
    }

    private void AddLocatorToEnclosure(Locator locator)
    {
      // A locator is added only if it is non-null, in the cache, persistent, dirty and not yet
      // present.
      if (locator != null && m_Cache.Contains(locator) && m_Cache.IsPersistent(locator) && m_Cache.IsDirty(locator) && !m_LocatorHash.ContainsKey(locator))
      {
        m_LocatorHash[locator] = locator;
        // In validate mode the hash still grows, but the list stays as the caller passed it.
        if (!m_ValidateOnly)
          m_LocatorList.Add(locator);
        m_ListIsModified = true;
      }
    }

    private void AddUnsavedLocatorToEnclosure(Locator locator)
    {
      // Limited to objects whose id is not yet storable, which is checked before the usual
      // conditions.
      if (locator != null && !m_Cache.GetIdByLocator(locator).IsStorable)
        AddLocatorToEnclosure(locator);
    }

    private void AddOldValuesForRole(Locator locator, IAssociationEnd associationEnd)
    {
      // Former partners matter only when the opposite end keeps its data in the object.
      if (!associationEnd.OppositeEnd.IsStoredInObject)
        return;

      object obj = m_Cache.GetFetchedValue(locator, associationEnd);
      if (associationEnd.Multiplicity.IsSingle)
        AddLocatorToEnclosure((Locator) obj);
      else
      {
        foreach (Locator partLocator in (IList) obj)
          AddLocatorToEnclosure(partLocator);
      }
    }

    private void HandleAssociationEnd(Locator examineLocator, IAssociationEnd associationEnd)
    {
      // Applies only to a persistent single link, stored in this object, whose value was modified
      // since it was fetched.
      if (associationEnd.Multiplicity.IsSingle && associationEnd.Persistent && associationEnd.IsStoredInObject &&
        m_Cache.GetMemberPersistenceState(examineLocator, associationEnd) == PersistenceState.Modified)
      {
        Locator linkedLocator = (Locator) m_Cache.GetCurrentValue(examineLocator, associationEnd);
        if (associationEnd.OppositeEnd.IsStoredInObject)
        {
          AddLocatorToEnclosure(linkedLocator);
          AddOldValuesForRole(examineLocator, associationEnd);
        }
        else
        {
          AddUnsavedLocatorToEnclosure(linkedLocator);
          // When the opposite end is single and stored outside the object, the linked object's
          // previous partner through that opposite end is also pulled in.
          if (associationEnd.OppositeEnd.Multiplicity.IsSingle && linkedLocator != null)
          {
            object oldLinkedObject = m_Cache.GetFetchedValue(linkedLocator, associationEnd.OppositeEnd);
            AddLocatorToEnclosure((Locator) oldLinkedObject);
          }
        }
      }
      // A deleted object takes along all objects it was linked to when fetched, where the
      // association is persistent.
      if (m_Cache.GetExistenceState(examineLocator) == ExistenceState.Deleted && associationEnd.MainAssociationEnd.Persistent)
      {
        AddOldValuesForRole(examineLocator, associationEnd);
      }
    }

    private void DoEnsureEnclosure()
    {
      // The count is read on every pass, so locators appended during the loop are also examined.
      for (int i = 0; i < m_LocatorList.Count; i++)
      {
        Locator examineLocator = m_LocatorList[i];
        foreach (IStructuralFeature sf in m_Cache.GetUmlClass(examineLocator).AllStructuralFeatures)
          if (sf.FeatureType == FeatureType.AssociationEnd)
            HandleAssociationEnd(examineLocator, (IAssociationEnd) sf);

        if (m_ValidateOnly && m_ListIsModified)
          return;
      }
    }

    public static bool EnsureEnclosure(ICache cache, List<Locator> locatorList, bool validateOnly)
    {
      EnclosureHandler enclosureHandler = new EnclosureHandler(cache, locatorList, validateOnly);
      enclosureHandler.DoEnsureEnclosure();

      return !enclosureHandler.m_ListIsModified;
    }
  }
}
