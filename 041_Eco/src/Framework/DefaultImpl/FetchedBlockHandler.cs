/*
 * Writes a fetched datablock into the cache. ApplyDataBlock walks each object entry and maps each
 * member index to the class's structural feature. It then picks the attribute, single-link or
 * multi-link method by the runtime type of the value. Each of those ends in Apply, which leaves a
 * member in state Modified untouched and otherwise stores the value and marks it Current. Ids
 * become Locators through Cache.GetEnsuredLocatorById. Cache must be set before activation.
 * ChangeHandler is optional, and only ApplySinglelink reports a refused value to it.
 */
using System;
using System.Collections.Generic;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Internal.CoreGate;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.DefaultImpl
{
    /// <summary>
    /// Puts fetched values into the cache: each value becomes the current value of the member
    /// with persistence state Current. Members changed in memory (Modified) keep their value; the
    /// change handler is told about the conflict. A single link is held as the Locator of the
    /// object (or null), a multi link as a list of Locators.
    /// </summary>
    public class FetchedBlockHandler : EcoSpacePart, IDefaultFetchHandlerImpl
    {
        /// <summary>
        /// Optional; when null, a single link refused because of an unsaved change is not reported
        /// anywhere.
        /// </summary>
        public IChangeHandler ChangeHandler { get; set; }

        /// <summary>
        /// Required: DoActivate checks it, and every read and write of member values and states
        /// goes through it.
        /// </summary>
        public ICache Cache { get; set; }

        protected override void DoActivate()
        {
            // ApplyDataBlock calls EnsureActive first, so a block cannot be applied before this
            // check has passed.
            EnsurePropertySet(Cache, "Cache");
        }

        private Locator LocatorFor(ObjectId id)
        {
            // A null id gives a null Locator, so an empty single link is stored as null rather
            // than failing in the cache.
            return id == null ? null : Cache.GetEnsuredLocatorById(id);
        }

        private List<Locator> LocatorsFor(ObjectIdList ids)
        {
            // A null list gives an empty list, never null. Null ids inside the list stay as null
            // entries at the same positions, which keeps the indirect pairing in ApplyDataBlock
            // aligned by index.
            List<Locator> result = new List<Locator>(ids == null ? 0 : ids.Count);
            if (ids != null)
                foreach (ObjectId id in ids)
                    result.Add(LocatorFor(id));
            return result;
        }

        /// <summary>
        /// Applies a fetched value unless the member has an unsaved change; true when applied.
        /// </summary>
        private bool Apply(Locator locator, IStructuralFeature feature, object value)
        {
            if (locator == null)
                throw new ArgumentNullException("locator");
            if (feature == null)
                throw new ArgumentNullException("feature");
            // An unsaved in-memory change wins: the fetched value is discarded and false is
            // returned. Every other state is overwritten.
            if (Cache.GetMemberPersistenceState(locator, feature) == PersistenceState.Modified)
                return false;
            // The value is written before the state, so the member is marked Current only once it
            // holds the fetched value.
            Cache.SetCurrentValue(locator, feature, value);
            Cache.SetMemberPersistenceState(locator, feature, PersistenceState.Current);
            return true;
        }

        public void ApplyAttributeValue(Locator locator, IAttribute attribute, object value)
        {
            // StoredValue in PersistenceHandlerImpl sends a null attribute as a NullValue marker;
            // the cache gets a plain null instead.
            if (value is ObjectContents.NullValue)
                value = null;
            // A datablock holds enum values as DynamicEnumString; the cache holds the enum value.
            DynamicEnumString enumString = value as DynamicEnumString;
            if (enumString != null)
            {
                Type enumType = attribute.Type_.ObjectType;
                // For a nullable enum attribute this unwraps Nullable<E> to E. GetUnderlyingType
                // returns null for any other type, so ?? keeps the original.
                enumType = Nullable.GetUnderlyingType(enumType) ?? enumType;
                // When the attribute type is not an enum, the DynamicEnumString is stored
                // unchanged.
                if (enumType != null && enumType.IsEnum)
                    value = Enum.IsDefined(enumType, enumString.ToString())
                        ? Enum.Parse(enumType, enumString.ToString())
                        : Enum.ToObject(enumType, enumString.EnumOrd);
            }
            // The result is ignored: a fetched attribute that meets a Modified member is dropped
            // without a conflict report.
            Apply(locator, attribute, value);
        }

        public void ApplySinglelink(Locator locator, IAssociationEnd assocEnd, Locator value, int orderNo)
        {
            // Apply returns false only for a Modified member; the fetched Locator is then handed
            // to ChangeHandler as a link conflict.
            if (!Apply(locator, assocEnd, value) && ChangeHandler != null)
                ChangeHandler.AddLinkConflict(locator, assocEnd, value);
        }

        public void ApplyMultilink(Locator locator, IAssociationEnd assocEnd, ICollection<Locator> value, ICollection<Locator> linkObjects)
        {
            // A new list is built, so the cache never holds the caller's collection. A null value
            // becomes an empty link.
            Apply(locator, assocEnd, new List<Locator>(value ?? new Locator[0]));
            // Link objects are written only for Normal ends. ApplyDataBlock passes null for direct
            // multi links, so only the indirect path sets them.
            if (linkObjects != null && assocEnd.AssociationEndKind == AssociationEndKind.Normal)
            {
                IAssociationEnd linkEnd = assocEnd.EndPointingToAssociationClass;
                if (linkEnd != null)
                    Apply(locator, linkEnd, new List<Locator>(linkObjects));
            }
        }

        /// <summary>
        /// An indirect multi link comes as pairs (link object, object at the other end).
        /// </summary>
        public void ApplyIndirectMultilink(Locator locator, IAssociationEnd assocEnd, ICollection<LocatorPair> value)
        {
            // Two parallel lists keep the pair order, so the i-th link object stays matched to the
            // i-th target. A null value gives two empty lists, which clears both members.
            List<Locator> linkObjects = new List<Locator>();
            List<Locator> targets = new List<Locator>();
            if (value != null)
                foreach (LocatorPair pair in value)
                {
                    linkObjects.Add(pair.Locator1);
                    targets.Add(pair.Locator2);
                }
            ApplyMultilink(locator, assocEnd, targets, linkObjects);
        }

        public void ApplyIndirectSinglelink(Locator locator, IAssociationEnd assocEnd, LocatorPair value)
        {
            // The order number is always 0 here. A null pair clears the link, but the link-object
            // member is then left as it was.
            ApplySinglelink(locator, assocEnd, value == null ? null : value.Locator2, 0);
            if (value != null)
            {
                IAssociationEnd linkEnd = assocEnd.EndPointingToAssociationClass;
                // This Apply result is ignored, so a Modified link-object member is not reported.
                if (linkEnd != null)
                    Apply(locator, linkEnd, value.Locator1);
            }
        }

        /// <summary>
        /// Applies every assigned member of every object of the block; members are indexed as in
        /// IClass.AllStructuralFeatures. A block entry with existence state Deleted only sets that
        /// state.
        /// </summary>
        public void ApplyDataBlock(Datablock datablock)
        {
            if (datablock == null)
                throw new ArgumentNullException("datablock");
            // Fails when Cache was not set, before any entry is touched.
            EnsureActive();
            foreach (ObjectContents contents in datablock)
            {
                Locator locator = LocatorFor(contents.ObjectId);
                IClass umlClass = Cache.GetUmlClass(locator);
                IStructuralFeatureCollection features = umlClass.AllStructuralFeatures;
                // Bounded by both counts: block members beyond the class's features are ignored,
                // and features beyond MemberCount are left alone.
                for (int i = 0; i < contents.MemberCount && i < features.Count; i++)
                {
                    // An unassigned member was not part of the fetch, so the cache keeps whatever
                    // it holds.
                    if (!contents.IsMemberAssigned(i))
                        continue;
                    IStructuralFeature feature = features[i];
                    object value = contents.GetMember(i);
                    IAssociationEnd end = feature as IAssociationEnd;
                    // Every feature that is not an association end is treated as an attribute. An
                    // association-end value matching none of the four shapes below is skipped.
                    if (end == null)
                        ApplyAttributeValue(locator, (IAttribute)feature, value);
                    else if (value is SingleAssociationEnd)
                    {
                        SingleAssociationEnd single = (SingleAssociationEnd)value;
                        ApplySinglelink(locator, end, LocatorFor(single.Id), single.OrderNo);
                    }
                    else if (value is MultiAssociationEnd)
                        ApplyMultilink(locator, end, LocatorsFor(((MultiAssociationEnd)value).List), null);
                    else if (value is IndirectSingleAssociationEnd)
                    {
                        IndirectSingleAssociationEnd single = (IndirectSingleAssociationEnd)value;
                        // Without Id2 there is no object at the other end, so a null pair is
                        // passed and the link is cleared.
                        ApplyIndirectSinglelink(locator, end, single.Id2 == null ? null : new LocatorPair(LocatorFor(single.Id1), LocatorFor(single.Id2)));
                    }
                    else if (value is IndirectMultiAssociationEnd)
                    {
                        IndirectMultiAssociationEnd multi = (IndirectMultiAssociationEnd)value;
                        // Pairs are built by position from the two lists. For example, three
                        // targets with two link objects give (l1,t1), (l2,t2), (null,t3); extra
                        // link objects are dropped.
                        List<Locator> linkObjects = LocatorsFor(multi.List1);
                        List<Locator> targets = LocatorsFor(multi.List2);
                        List<LocatorPair> pairs = new List<LocatorPair>(targets.Count);
                        for (int j = 0; j < targets.Count; j++)
                            pairs.Add(new LocatorPair(j < linkObjects.Count ? linkObjects[j] : null, targets[j]));
                        ApplyIndirectMultilink(locator, end, pairs);
                    }
                }
            }
        }

        public override void CleanForFree()
        {
            // Drops both references; after this, DoActivate's check on Cache would no longer pass.
            ChangeHandler = null;
            Cache = null;
        }
    }
}
