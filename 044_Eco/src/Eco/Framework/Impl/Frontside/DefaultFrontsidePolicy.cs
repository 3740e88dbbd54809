/*
 * Hands out the object representation (ObjectContentImpl) for cache locators, creates objects with
 * their initial attribute values, deletes objects and keeps both ends of every association in
 * step. Every value it writes goes through Cache.SetCurrentValue or Cache.SetExistenceState, and a
 * list-valued end is always replaced by a new list rather than changed in place. Before a link is
 * read or changed, EnsureFetched loads a stored value that was never read, so the old partner also
 * loses its side of the link. Activation checks the required services and makes the derived member
 * manager, and deactivation drops it. Links of association classes also create and delete link
 * objects, and m_DeletingLinkObject stops a link object that is being deleted from removing its
 * main link a second time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Internal.CoreGate;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// The front side of the default EcoSpace: it hands out the object representation of the
    /// objects in the cache, creates and deletes objects and keeps both ends of an association
    /// in step. All writes go through <see cref="Cache"/> (the undoable cache), so undo records
    /// them.
    /// </summary>
    public class DefaultFrontsidePolicy : EcoSpacePart, IDefaultFrontsidePolicy, IObjectRepresentationProvider,
        IInternalObjectContentFactory, IFetchConsolidationService
    {
        /// <summary>
        /// Shared by every policy in the process. Interlocked.Increment in NewInternalId makes the
        /// first id 1, then 2, and so on, with no two callers getting the same number.
        /// </summary>
        private static int s_NextInternalId;

        private ICache m_Cache;
        private readonly ObjectFactoryService m_ObjectFactoryService;
        /// <summary>
        /// Representations for locators that are not DefaultFrontsideLocator and so cannot hold
        /// their own. Filled by IObjectForLocator under a lock on this dictionary and cleared on
        /// deactivation.
        /// </summary>
        private readonly Dictionary<Locator, ObjectContentImpl> m_OtherLocators = new Dictionary<Locator, ObjectContentImpl>();
        /// <summary>
        /// Derivers passed to DeferInvalidation, each held at most once until
        /// OperationSkippingReset clears the list.
        /// </summary>
        private readonly List<object> m_DeferredInvalidations = new List<object>();
        private IDerivedMemberManager m_DerivedMemberManager;
        /// <summary>
        /// Passed to the persistence handler on every single-member fetch in EnsureFetched.
        /// </summary>
        private FetchStrategy m_FetchStrategy = FetchStrategy.EagerSingle;

        public DefaultFrontsidePolicy()
        {
            // The factory service gets this policy, so objects it makes come from this policy's
            // cache.
            m_ObjectFactoryService = new ObjectFactoryService(this);
        }

        public ICache Cache
        {
            get { return m_Cache; }
            set { m_Cache = value; }
        }

        public IUndoService UndoService { get; set; }
        public IPersistenceHandler PersistenceHandler { get; set; }
        public IEcoServiceProvider ServiceProvider { get; set; }
        public IAutoSubscriptionService AutoSubscriptionService { get; set; }
        public IAsyncSupportService AsyncSupportService { get; set; }
        public IEcoTypeSystem TypeSystem { get; set; }
        public IVariableFactoryService VariableFactory { get; set; }

        /// <summary>
        /// When true, setting a string longer than the Length of its attribute throws.
        /// </summary>
        public bool EnforceStringLength { get; set; }

        public FetchStrategy FetchStrategy
        {
            get { return m_FetchStrategy; }
            set { m_FetchStrategy = value; }
        }

        public IObjectRepresentationProvider ObjectRepresentationProvider
        {
            get { return this; }
        }

        public IObjectFactoryService ObjectFactoryService
        {
            get { return m_ObjectFactoryService; }
        }

        /// <summary>
        /// The owner given to the LocatorFactory, so the locators it makes know this policy.
        /// </summary>
        public object LocatorOwner
        {
            get { return this; }
        }

        /// <summary>
        /// Computes derived members; made on activation.
        /// </summary>
        public IDerivedMemberManager DerivedMemberManager
        {
            get { return m_DerivedMemberManager; }
        }

        protected override void DoActivate()
        {
            // Only these four are checked here. PersistenceHandler may stay null, and then
            // EnsureFetched does nothing. AutoSubscriptionService may also stay null, and then
            // DerivedMemberManager stays null.
            EnsurePropertySet(Cache, "Cache");
            EnsurePropertySet(TypeSystem, "TypeSystem");
            EnsurePropertySet(ServiceProvider, "ServiceProvider");
            EnsurePropertySet(VariableFactory, "VariableFactory");
            EnsureDerivedMemberManager();
        }

        private void EnsureDerivedMemberManager()
        {
            // Made at most once, and only when an auto-subscription service is present.
            if (m_DerivedMemberManager == null && AutoSubscriptionService != null)
            {
                m_DerivedMemberManager = new DerivedMemberManager(AutoSubscriptionService);
                // Unhooked in DoDeactivate before the manager is cleaned, so a freed manager no
                // longer raises changes through this policy.
                m_DerivedMemberManager.ValueChanged += DerivedValueChanged;
            }
        }

        /// <summary>
        /// The policy keeps no state in the stream; a deserialized EcoSpace counts as active, so
        /// what activation makes is made here.
        /// </summary>
        protected override void DoDeserialize(System.IO.Stream source, System.IO.BinaryReader reader)
        {
            EnsureDerivedMemberManager();
        }

        protected override void DoDeactivate()
        {
            // Takes the same lock as IObjectForLocator, so a representation being added cannot
            // interleave with the clear.
            lock (m_OtherLocators)
                m_OtherLocators.Clear();
            if (m_DerivedMemberManager != null)
            {
                m_DerivedMemberManager.ValueChanged -= DerivedValueChanged;
                // The manager is set to null afterwards, so a later EnsureDerivedMemberManager, on
                // activation or on deserializing, makes a fresh one.
                m_DerivedMemberManager.CleanForFree();
                m_DerivedMemberManager = null;
            }
        }

        public void DeActivate()
        {
            Deactivate();
        }

        public override void CleanForFree()
        {
            // Calls DoDeactivate directly and then drops every service reference, so the policy
            // must be given its services again before any further use.
            DoDeactivate();
            m_Cache = null;
            UndoService = null;
            PersistenceHandler = null;
            ServiceProvider = null;
            AutoSubscriptionService = null;
            AsyncSupportService = null;
            TypeSystem = null;
            VariableFactory = null;
            base.CleanForFree();
        }

        private static void DerivedValueChanged(IProperty prop, EventArgs args)
        {
            // Only PropertyImpl properties are told of the change; any other IProperty is ignored.
            PropertyImpl p = prop as PropertyImpl;
            if (p != null)
                p.SendChanged();
        }

        // IObjectRepresentationProvider

        public IObjectInstance IObjectForLocator(Locator locator)
        {
            if (locator == null)
                return null;
            DefaultFrontsideLocator l = locator as DefaultFrontsideLocator;
            if (l != null)
            {
                // Double-checked creation, locking on the locator itself. Two threads asking at
                // once get the same instance, and once it exists no lock is taken.
                if (l.Instance == null)
                {
                    lock (l)
                    {
                        if (l.Instance == null)
                            l.Instance = new ObjectContentImpl(this, l);
                    }
                }
                return l.Instance;
            }
            // The same locator returns the same representation until deactivation clears the
            // dictionary.
            lock (m_OtherLocators)
            {
                ObjectContentImpl result;
                if (!m_OtherLocators.TryGetValue(locator, out result))
                {
                    result = new ObjectContentImpl(this, locator);
                    m_OtherLocators[locator] = result;
                }
                return result;
            }
        }

        public Locator LocatorForIObject(IObject obj)
        {
            if (obj == null)
                return null;
            // Takes either the content itself or an object whose ObjectInstance is the content,
            // such as an instance of a generated class.
            ObjectContentImpl content = obj as ObjectContentImpl;
            if (content == null && obj.ObjectInstance != null)
                content = obj.ObjectInstance as ObjectContentImpl;
            // Content made by another policy gives null, so its locator is never used against this
            // cache.
            if (content == null || content.Policy != this)
                return null;
            return content.Locator;
        }

        public ICollection<Locator> IObjectListToLocatorList(IObjectList list)
        {
            // Null gives an empty list. Objects not made by this policy are skipped, so the result
            // can be shorter than the input.
            List<Locator> result = new List<Locator>();
            if (list == null)
                return result;
            foreach (IObjectInstance obj in list)
            {
                Locator l = LocatorForIObject(obj);
                if (l != null)
                    result.Add(l);
            }
            return result;
        }

        // IInternalObjectContentFactory

        /// <summary>
        /// Called from the constructor of a generated class: makes a new object of the class of
        /// obj and gives obj its content.
        /// </summary>
        public void CreateContent(ILoopBack obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            // Only an object that can take its content back through SetContent is accepted.
            ILoopBack2 loopBack = obj as ILoopBack2;
            if (loopBack == null)
                throw new ArgumentException("The object cannot take a content: " + obj.GetType().FullName, "obj");
            EnsureActive();
            // Looked up by the runtime type, so the constructor of a subclass gets the subclass's
            // model class.
            IClass umlClass = TypeSystem.GetClassByType(obj.GetType());
            if (umlClass == null)
                throw new InvalidOperationException("The class " + obj.GetType().FullName + " is not in the model");
            // The object is first added to the cache as Created. Then the content and the
            // generated instance are linked to each other in both directions.
            ObjectContentImpl content = CreateObjectContent(umlClass);
            content.SetLoopBack(obj);
            loopBack.SetContent(content);
        }

        /// <summary>
        /// Called when the constructor of a generated class failed after CreateContent: the object
        /// made for it is dropped.
        /// </summary>
        public void CreateContentFailed(IContent content, object obj)
        {
            ObjectContentImpl c = content as ObjectContentImpl;
            if (c == null)
                return;
            // Only an object still in the Created state is marked Deleted. An object that is not
            // in the cache, or is in any other state, is left as it is.
            if (Cache.Contains(c.Locator) && Cache.GetExistenceState(c.Locator) == ExistenceState.Created)
                Cache.SetExistenceState(c.Locator, ExistenceState.Deleted);
        }

        // IFetchConsolidationService

        public bool IsFetchFactFinderMode()
        {
            // Always false here.
            return false;
        }

        public ICollection OperationSkippingPeek()
        {
            // Returns a copy taken under the lock, so the caller can iterate while others keep
            // adding.
            lock (m_DeferredInvalidations)
                return m_DeferredInvalidations.ToArray();
        }

        public void OperationSkippingReset()
        {
            lock (m_DeferredInvalidations)
                m_DeferredInvalidations.Clear();
        }

        public void DeferInvalidation(object deriver, bool resubscribe)
        {
            // Checks and adds under one lock, so a deriver is never added twice.
            lock (m_DeferredInvalidations)
                if (!m_DeferredInvalidations.Contains(deriver))
                    m_DeferredInvalidations.Add(deriver);
        }

        // Creation and deletion

        /// <summary>
        /// Makes a new object of the class: through the constructor of the generated class when
        /// there is one, else an object with only its representation.
        /// </summary>
        public IObjectInstance CreateNewObject(IClass umlClass)
        {
            if (umlClass == null)
                throw new ArgumentNullException("umlClass");
            EnsureActive();
            if (umlClass.IsAbstract)
                throw new InvalidOperationException("The class " + umlClass.Name + " is abstract");
            Type type = umlClass.ObjectType;
            // The generated class is used only when it is concrete and implements ILoopBack2. Its
            // constructor taking IEcoServiceProvider is looked up among public and non-public
            // constructors.
            if (type != null && !type.IsAbstract && typeof(ILoopBack2).IsAssignableFrom(type))
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                    null, new Type[] { typeof(IEcoServiceProvider) }, null);
                if (ctor != null)
                {
                    object obj;
                    try
                    {
                        // A TargetInvocationException is unwrapped, and its inner exception is
                        // rethrown with its original stack trace. It is rethrown as it stands only
                        // when it has no inner exception.
                        obj = ctor.Invoke(new object[] { ServiceProvider });
                    }
                    catch (TargetInvocationException e)
                    {
                        if (e.InnerException != null)
                            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        throw;
                    }
                    // When the made object gives no representation, or there is no matching
                    // constructor, a plain content without a generated instance is made by
                    // CreateObjectContent.
                    IEcoObject ecoObj = obj as IEcoObject;
                    if (ecoObj != null && ecoObj.AsIObject() != null)
                        return ecoObj.AsIObject();
                }
            }
            return CreateObjectContent(umlClass);
        }

        /// <summary>The id of a new object of the class, not yet saved (unique in the process).</summary>
        internal static ObjectId NewInternalId(IClass umlClass)
        {
            // The id pairs the process-wide counter with the class's InternalIndex.
            return new InternalObjectId(Interlocked.Increment(ref s_NextInternalId), umlClass.InternalIndex);
        }

        /// <summary>
        /// Adds a new object to the cache: Created, with the initial values of its attributes.
        /// </summary>
        internal ObjectContentImpl CreateObjectContent(IClass umlClass)
        {
            Locator locator = Cache.GetEnsuredLocatorById(NewInternalId(umlClass));
            Cache.SetExistenceState(locator, ExistenceState.Created);
            // Derived attributes and all association ends are skipped, so only stored attributes
            // get a starting value.
            foreach (IStructuralFeature f in umlClass.AllStructuralFeatures)
            {
                IAttribute a = f as IAttribute;
                if (a == null || f.IsDerived)
                    continue;
                object value = a.InitialValueAsObject;
                // an array (bytes) that may be null and has no initial value starts unset, not as its
                // type's empty array (which a NOT NULL column needs)
                if (value is Array && a.AllowNull && String.IsNullOrEmpty(a.InitialValue.Body))
                    value = null;
                // For example, an int attribute that does not allow null and has no initial value
                // gets 0 from DefaultValue, while an int attribute that does allow null stays
                // unset.
                if (value == null)
                    value = DefaultValue(a);
                // Only non-null values are written, so members with no value keep whatever the
                // cache holds for a new locator.
                if (value != null)
                    Cache.SetCurrentValue(locator, f, value);
            }
            Eco.UmlRt.Impl.UmlStateMachine stateMachine = umlClass.StateMachine as Eco.UmlRt.Impl.UmlStateMachine;
            // The initial state of each state attribute is written through the cache like any
            // other value.
            if (stateMachine != null)
                ObjectStateMachineImpl.SetInitialStates(stateMachine, (a, state) => Cache.SetCurrentValue(locator, a, state));
            // The cast holds because IObjectForLocator only ever returns an ObjectContentImpl.
            return (ObjectContentImpl)IObjectForLocator(locator);
        }

        /// <summary>
        /// The value of an attribute that has no initial value: the default of a value type when
        /// null is not allowed, else null.
        /// </summary>
        internal static object DefaultValue(IAttribute attribute)
        {
            Type t = attribute.Type_ == null ? null : attribute.Type_.ObjectType;
            // A reference type, an unknown type or a Nullable<T> gives null. For example, string
            // and int? both give null.
            if (t == null || !t.IsValueType || Nullable.GetUnderlyingType(t) != null)
                return null;
            if (attribute.AllowNull)
                return null;
            // For example, a non-null int gives 0, a bool gives false, and an enum gives its zero
            // value.
            return Activator.CreateInstance(t);
        }

        internal static bool IsMemberOf(IClass umlClass, IStructuralFeature feature)
        {
            if (feature == null)
                return false;
            // Checks that the feature's index points back to that same feature in this class. For
            // example, an end at index 3 against a class with 2 features gives false, so ends of
            // other classes are rejected.
            int index = feature.IndexInAllStructuralFeatures;
            IStructuralFeatureCollection all = umlClass.AllStructuralFeatures;
            return index >= 0 && index < all.Count && all[index] == feature;
        }

        /// <summary>
        /// Deletes the object: objects at ends that cascade are deleted first, every link is
        /// removed (on both ends) and the object is marked Deleted.
        /// </summary>
        internal void DeleteObject(Locator locator)
        {
            // Unknown or already deleted objects are ignored, so a cascade that reaches an object
            // twice deletes it only once.
            if (!Cache.Contains(locator) || Cache.GetExistenceState(locator) == ExistenceState.Deleted)
                return;
            IClass umlClass = Cache.GetUmlClass(locator);
            // Deleting a link object first removes the link between its two objects. This is
            // skipped while DeleteLinkObjects or RemoveMainLinkOf is already deleting it.
            if (umlClass.IsAssociationClass && umlClass.Association != null && !m_DeletingLinkObject)
                RemoveMainLinkOf(locator, umlClass.Association);
            // The first pass only checks for Prohibit on every end, so a delete that is refused
            // throws before any link has been changed.
            foreach (IStructuralFeature f in umlClass.AllStructuralFeatures)
            {
                IAssociationEnd end = f as IAssociationEnd;
                if (end == null || f.IsDerived)
                    continue;
                List<Locator> linked = GetLinked(locator, end);
                if (linked.Count == 0)
                    continue;
                if (end.DeleteAction == DeleteAction.Prohibit)
                    throw new InvalidOperationException("Cannot delete " + umlClass.Name + ": " + end.Name + " is not empty");
            }
            // The second pass removes each link on both ends and only then cascades, so the
            // cascaded object no longer sees a link back to this one.
            foreach (IStructuralFeature f in umlClass.AllStructuralFeatures)
            {
                IAssociationEnd end = f as IAssociationEnd;
                if (end == null || f.IsDerived)
                    continue;
                List<Locator> linked = GetLinked(locator, end);
                foreach (Locator other in linked)
                {
                    if (end.Multiplicity.IsSingle)
                        SetSingleLink(locator, end, null);
                    else
                        RemoveLink(locator, end, other);
                    if (end.DeleteAction == DeleteAction.Cascade)
                        DeleteObject(other);
                }
            }
            // Marked Deleted only after all its links are gone.
            Cache.SetExistenceState(locator, ExistenceState.Deleted);
        }

        private List<Locator> GetLinked(Locator locator, IAssociationEnd end)
        {
            List<Locator> result = new List<Locator>();
            // Reads a fresh copy after fetching. A non-locator single value, or a multi value that
            // is not IEnumerable<Locator>, gives an empty list. The copy lets callers change links
            // while looping over it.
            EnsureFetched(locator, end);
            object value = Cache.GetCurrentValue(locator, end);
            if (end.Multiplicity.IsSingle)
            {
                if (value is Locator)
                    result.Add((Locator)value);
            }
            else if (value is IEnumerable<Locator>)
                result.AddRange((IEnumerable<Locator>)value);
            return result;
        }

        // Links, kept in step on both ends

        private IList<Locator> GetList(Locator locator, IAssociationEnd end)
        {
            EnsureFetched(locator, end);
            // A missing value gives a new empty list, which is not stored in the cache.
            return Cache.GetCurrentValue(locator, end) as IList<Locator> ?? new List<Locator>();
        }

        /// <summary>
        /// Sets a single link end, unlinking the old target and the object the new target was
        /// linked to before, at the other end.
        /// </summary>
        internal void SetSingleLink(Locator owner, IAssociationEnd end, Locator target)
        {
            // a stored link not read yet is fetched, so that the old target loses its link too
            EnsureFetched(owner, end);
            Locator old = Cache.GetCurrentValue(owner, end) as Locator;
            // Setting the same target again changes nothing and makes no new link object.
            if (old == target)
                return;
            // Order matters. For example, when a.Boss changes from c to b: the link objects
            // between a and c are deleted, c loses a on its opposite end, b gains a (and gives up
            // a previous partner if its end is single), a.Boss becomes b, and then a link object
            // between a and b is made.
            bool linkObjects = HasLinkObjects(end);
            if (old != null && linkObjects)
                DeleteLinkObjects(owner, end, old);
            IAssociationEnd opposite = end.OppositeEnd;
            if (old != null)
                UnlinkOpposite(old, opposite, owner);
            if (target != null)
                LinkOpposite(target, opposite, owner, end);
            Cache.SetCurrentValue(owner, end, target);
            if (target != null && linkObjects)
                CreateLinkObject(owner, end, target);
        }

        /// <summary>
        /// Adds a link at a multi end (at the index, or last when it is negative).
        /// </summary>
        internal void AddLink(Locator owner, IAssociationEnd end, Locator target, int index)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            IList<Locator> list = GetList(owner, end);
            // A target already in the list is ignored, so a multi end holds no duplicates.
            if (list.Contains(target))
                return;
            LinkOpposite(target, end.OppositeEnd, owner, end);
            // A fresh copy is built from the current value and stored whole with SetCurrentValue.
            List<Locator> newList = new List<Locator>(GetList(owner, end));
            // For example, with [x, y], index 1 gives [x, target, y], while index -1 or index 5
            // gives [x, y, target].
            if (index < 0 || index > newList.Count)
                newList.Add(target);
            else
                newList.Insert(index, target);
            Cache.SetCurrentValue(owner, end, newList);
            if (HasLinkObjects(end))
                CreateLinkObject(owner, end, target);
        }

        internal void RemoveLink(Locator owner, IAssociationEnd end, Locator target)
        {
            IList<Locator> list = GetList(owner, end);
            if (!list.Contains(target))
                return;
            // Link objects are deleted first, and the list is read again afterwards because that
            // deletion writes to the cache.
            if (HasLinkObjects(end))
                DeleteLinkObjects(owner, end, target);
            list = GetList(owner, end);
            List<Locator> newList = new List<Locator>(list);
            newList.Remove(target);
            Cache.SetCurrentValue(owner, end, newList);
            // The other side is unlinked only after this side no longer holds the target.
            UnlinkOpposite(target, end.OppositeEnd, owner);
        }

        internal void MoveLink(Locator owner, IAssociationEnd end, int fromIndex, int toIndex)
        {
            // There is no bounds check, so invalid indices throw from List. For example, [a, b, c]
            // moved from 0 to 2 gives [b, c, a]. Neither the opposite end nor any link object is
            // touched.
            List<Locator> newList = new List<Locator>(GetList(owner, end));
            Locator l = newList[fromIndex];
            newList.RemoveAt(fromIndex);
            newList.Insert(toIndex, l);
            Cache.SetCurrentValue(owner, end, newList);
        }

        private void UnlinkOpposite(Locator target, IAssociationEnd opposite, Locator owner)
        {
            // Nothing happens for a one-way association, a target not in the cache, or a target
            // whose class lacks the opposite end.
            if (opposite == null || !Cache.Contains(target) || !IsMemberOf(Cache.GetUmlClass(target), opposite))
                return;
            if (opposite.Multiplicity.IsSingle)
            {
                EnsureFetched(target, opposite);
                // A single opposite is cleared only if it still points to owner.
                if (Cache.GetCurrentValue(target, opposite) == owner)
                    Cache.SetCurrentValue(target, opposite, null);
            }
            else
            {
                IList<Locator> list = GetList(target, opposite);
                if (list.Contains(owner))
                {
                    List<Locator> newList = new List<Locator>(list);
                    newList.Remove(owner);
                    Cache.SetCurrentValue(target, opposite, newList);
                }
            }
        }

        /// <summary>
        /// Links target to owner at the other end; a single other end first gives up the object
        /// it pointed to, which loses its link to target.
        /// </summary>
        private void LinkOpposite(Locator target, IAssociationEnd opposite, Locator owner, IAssociationEnd end)
        {
            if (opposite == null || !Cache.Contains(target) || !IsMemberOf(Cache.GetUmlClass(target), opposite))
                return;
            if (opposite.Multiplicity.IsSingle)
            {
                EnsureFetched(target, opposite);
                // For example, when employee E is added to department D's Employees and E.Dept was
                // D2, D2's Employees loses E (and their link objects are deleted), then E.Dept
                // becomes D.
                Locator previousOwner = Cache.GetCurrentValue(target, opposite) as Locator;
                if (previousOwner == owner)
                    return;
                if (previousOwner != null && Cache.Contains(previousOwner))
                {
                    if (HasLinkObjects(end))
                        DeleteLinkObjects(previousOwner, end, target);
                    if (end.Multiplicity.IsSingle)
                    {
                        EnsureFetched(previousOwner, end);
                        if (Cache.GetCurrentValue(previousOwner, end) == target)
                            Cache.SetCurrentValue(previousOwner, end, null);
                    }
                    else
                    {
                        IList<Locator> list = GetList(previousOwner, end);
                        if (list.Contains(target))
                        {
                            List<Locator> newList = new List<Locator>(list);
                            newList.Remove(target);
                            Cache.SetCurrentValue(previousOwner, end, newList);
                        }
                    }
                }
                Cache.SetCurrentValue(target, opposite, owner);
            }
            else
            {
                // A multi opposite just gets owner added at the end, if owner is not already
                // there.
                IList<Locator> list = GetList(target, opposite);
                if (!list.Contains(owner))
                {
                    List<Locator> newList = new List<Locator>(list);
                    newList.Add(owner);
                    Cache.SetCurrentValue(target, opposite, newList);
                }
            }
        }

        // Link objects of association classes: linking two objects through an end of an
        // association with an association class makes a link object that points to both (through
        // the inner ends of the association class); unlinking deletes it, and deleting it unlinks.

        private bool m_DeletingLinkObject;

        private static bool HasLinkObjects(IAssociationEnd end)
        {
            // Link objects exist only for a normal, non-derived end of an association with an
            // association class whose two inner ends are both known.
            return end.AssociationEndKind == AssociationEndKind.Normal && end.Association != null
                && end.Association.AssociationClass != null && !end.Association.IsDerived
                && end.AssociationClassEndPointingHere != null && end.AssociationClassEndPointingAway != null;
        }

        private void CreateLinkObject(Locator owner, IAssociationEnd end, Locator target)
        {
            // Made like any new object, so the class's generated constructor may run.
            IObjectInstance link = CreateNewObject(end.Association.AssociationClass);
            Locator l = LocatorForIObject(link);
            // Both inner ends are set through SetSingleLink, so their opposite ends on owner and
            // target are updated as well.
            SetSingleLink(l, end.AssociationClassEndPointingHere, owner);
            SetSingleLink(l, end.AssociationClassEndPointingAway, target);
        }

        /// <summary>
        /// Deletes the link objects between owner and target (the main link itself is left to the
        /// caller).
        /// </summary>
        private void DeleteLinkObjects(Locator owner, IAssociationEnd end, Locator target)
        {
            List<Locator> links = new List<Locator>();
            // Scans every locator in the cache whose class is, or derives from, the association
            // class and is not deleted. Matches are found by reference equality on both inner
            // ends.
            foreach (Locator l in AllLinkObjects(end.Association.AssociationClass))
                if (Cache.GetCurrentValue(l, end.AssociationClassEndPointingHere) == owner
                    && Cache.GetCurrentValue(l, end.AssociationClassEndPointingAway) == target)
                    links.Add(l);
            // The previous flag value is restored rather than cleared, so a nested call keeps the
            // flag of the outer one.
            bool deleting = m_DeletingLinkObject;
            m_DeletingLinkObject = true;
            try
            {
                foreach (Locator l in links)
                    DeleteObject(l);
            }
            finally
            {
                m_DeletingLinkObject = deleting;
            }
        }

        private IEnumerable<Locator> AllLinkObjects(IClass associationClass)
        {
            foreach (Locator l in Cache.GetAllLocators())
                if (Cache.GetExistenceState(l) != ExistenceState.Deleted && Cache.GetUmlClass(l).IsA(associationClass))
                    yield return l;
        }

        /// <summary>
        /// A link object that is deleted takes the link between its two objects with it.
        /// </summary>
        private void RemoveMainLinkOf(Locator linkObject, IAssociation association)
        {
            // Only associations with exactly two ends are handled.
            if (association.Count != 2)
                return;
            IAssociationEnd end = association[0];
            if (end.AssociationClassEndPointingHere == null || end.AssociationClassEndPointingAway == null)
                return;
            EnsureFetched(linkObject, end.AssociationClassEndPointingHere);
            EnsureFetched(linkObject, end.AssociationClassEndPointingAway);
            Locator owner = Cache.GetCurrentValue(linkObject, end.AssociationClassEndPointingHere) as Locator;
            Locator target = Cache.GetCurrentValue(linkObject, end.AssociationClassEndPointingAway) as Locator;
            if (owner == null || target == null)
                return;
            // The first end may belong to the target's class and not the owner's. In that case
            // owner and target are swapped and the opposite end is used, and if that end does not
            // fit either, nothing happens.
            if (!Cache.Contains(owner) || !IsMemberOf(Cache.GetUmlClass(owner), end))
            {
                end = end.OppositeEnd;
                Locator t = owner;
                owner = target;
                target = t;
                if (end == null || !Cache.Contains(owner) || !IsMemberOf(Cache.GetUmlClass(owner), end))
                    return;
            }
            // With the flag set, the DeleteObject that RemoveLink or SetSingleLink starts for this
            // link object does not come back here again.
            bool deleting = m_DeletingLinkObject;
            m_DeletingLinkObject = true;
            try
            {
                if (end.Multiplicity.IsSingle)
                {
                    if (Cache.GetCurrentValue(owner, end) == target)
                        SetSingleLink(owner, end, null);
                }
                else
                    RemoveLink(owner, end, target);
            }
            finally
            {
                m_DeletingLinkObject = deleting;
            }
        }

        /// <summary>
        /// Fetches the member from storage when the object is stored and the value was never
        /// fetched or was invalidated.
        /// </summary>
        internal void EnsureFetched(Locator locator, IStructuralFeature feature)
        {
            IPersistenceHandler handler = PersistenceHandler;
            // Fetches only when a persistent handler is set, the member is stored (not derived),
            // the object exists and is persistent, and the member's state is Invalid.
            if (handler == null || !handler.IsPersistent || feature.IsDerived)
                return;
            if (Cache.GetExistenceState(locator) != ExistenceState.Existing || !Cache.IsPersistent(locator))
                return;
            if (Cache.GetMemberPersistenceState(locator, feature) != PersistenceState.Invalid)
                return;
            // Fetches this one member of this one object with the policy's FetchStrategy.
            handler.Fetch(new Locator[] { locator }, new IStructuralFeature[] { feature }, m_FetchStrategy);
        }
    }
}
