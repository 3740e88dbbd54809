/*
 * Exposes one cached object to the rest of the framework without holding any member values itself:
 * every read or write goes through the policy's cache by locator, with PropertyImpl objects from a
 * lazily built property collection doing the per-member work. An instance of the generated class
 * (the loopback) is attached through SetLoopBack or built by reflection when first needed, and
 * that instance reads its members back through the IContent methods by loopback index. Invoke
 * tries three routes in turn: a state machine trigger, then a model action body, then reflection
 * on the loopback. PropertyChanged attaches one handler per structural feature to the locator's
 * publishers the first time it gets a subscriber, and existence subscriptions use a separate
 * publisher of the same locator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// The object representation of one object of the cache (IObjectInstance), and the content
    /// (IContent) through which an instance of a generated class reads and writes its members.
    /// It holds no values: every member is read from and written to the cache of the policy.
    /// </summary>
    public sealed class ObjectContentImpl : IObjectInstance, IContent, Eco.FrameworkImpl.Frontside.IStateMachineAccess
    {
        /// <summary>
        /// Supplies the cache, variable factory, service provider and auto-subscription service
        /// that every member below reaches through.
        /// </summary>
        private readonly DefaultFrontsidePolicy m_Policy;
        /// <summary>
        /// Identifies the object in the cache; every value is read afresh through it, and it also
        /// provides the hash code used by GetIsEqualHashCode.
        /// </summary>
        private readonly Locator m_Locator;
        private PropertyCollectionImpl m_Properties;
        /// <summary>
        /// Set by SetLoopBack or by EnsuredLoopBack; it is also the sender of PropertyChanged when
        /// set.
        /// </summary>
        private object m_LoopBack;
        /// <summary>
        /// Set when EnsuredLoopBack builds the loopback or when LoopbackValid is called;
        /// AssertLoopbackUnassigned throws only when this flag is set and the loopback is present.
        /// </summary>
        private bool m_LoopBackValid;
        private PropertyChangedEventHandler m_PropertyChanged;
        private bool m_PropertyChangedHooked;
        /// <summary>
        /// One EcoListAdapter per loopback index, so repeated reads of the same multi-link member
        /// return the same adapter; guarded by locking the dictionary itself.
        /// </summary>
        private readonly Dictionary<int, object> m_EcoLists = new Dictionary<int, object>();
        /// <summary>
        /// Created on the first read of StateMachine; Invoke reads StateMachine before it uses this
        /// field, so the field is set by then.
        /// </summary>
        private ObjectStateMachineImpl m_StateMachine;

        internal ObjectContentImpl(DefaultFrontsidePolicy policy, Locator locator)
        {
            m_Policy = policy;
            m_Locator = locator;
        }

        internal DefaultFrontsidePolicy Policy
        {
            get { return m_Policy; }
        }

        internal Locator Locator
        {
            get { return m_Locator; }
        }

        internal ICache Cache
        {
            get { return m_Policy.Cache; }
        }

        internal void SetLoopBack(object obj)
        {
            m_LoopBack = obj;
        }

        /// <summary>
        /// The instance of the generated class, made on first use for an object that was not
        /// created through its constructor (as one fetched from storage); null for a class
        /// without code.
        /// </summary>
        private object EnsuredLoopBack()
        {
            // Checked without taking the lock, so an object that already has its loopback skips
            // the reflection and locking below.
            if (m_LoopBack != null)
                return m_LoopBack;
            Type type = UmlClass.ObjectType;
            // No loopback is made when the class has no code type, when that type is abstract, or
            // when it does not implement ILoopBack.
            if (type == null || type.IsAbstract || !typeof(ILoopBack).IsAssignableFrom(type))
                return null;
            // Only a constructor that takes exactly one IContent parameter qualifies; it may be
            // public or non-public.
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, new Type[] { typeof(IContent) }, null);
            if (ctor == null)
                return null;
            lock (this)
            {
                // Checked again under the lock, because another thread may have attached a
                // loopback after the first check; only one constructor call then wins.
                if (m_LoopBack == null)
                {
                    m_LoopBack = ctor.Invoke(new object[] { this });
                    m_LoopBackValid = true;
                }
            }
            return m_LoopBack;
        }

        // IObjectContainer, IObject

        public IClass UmlClass
        {
            // Looked up from the cache on every access rather than stored.
            get { return Cache.GetUmlClass(m_Locator); }
        }

        public int Count
        {
            get { return 1; }
        }

        public IObjectList GetAsList()
        {
            // Wraps the object in a new list typed to its own class, holding just this one entry.
            IObjectList result = m_Policy.VariableFactory.CreateTypedObjectList(UmlClass, false);
            result.Add(this);
            return result;
        }

        public IObjectInstance ObjectInstance
        {
            get { return this; }
        }

        public IObjectInstance AsIObject()
        {
            return this;
        }

        public bool IsNullInstance
        {
            get { return false; }
        }

        public bool Deleted
        {
            get
            {
                // Registers the active auto-subscriber, if there is one, before the check, so an
                // expression that read Deleted is told when the object's existence changes.
                AutoSubscribeExistence();
                // An object no longer held in the cache counts as deleted, just like one in the
                // Deleted existence state.
                return !Cache.Contains(m_Locator) || Cache.GetExistenceState(m_Locator) == ExistenceState.Deleted;
            }
        }

        public bool IsDeletable
        {
            get
            {
                if (Deleted)
                    return false;
                // Only non-derived association ends marked DeleteAction.Prohibit can block
                // deletion, and only while they hold something: a single link holding a Locator,
                // or a collection with at least one locator. A null link or an empty collection
                // does not block.
                foreach (IStructuralFeature f in UmlClass.AllStructuralFeatures)
                {
                    IAssociationEnd end = f as IAssociationEnd;
                    if (end == null || f.IsDerived || end.DeleteAction != DeleteAction.Prohibit)
                        continue;
                    object value = Cache.GetCurrentValue(m_Locator, end);
                    if (value is Locator || (value is ICollection<Locator> && ((ICollection<Locator>)value).Count > 0))
                        return false;
                }
                return true;
            }
        }

        public void Delete()
        {
            m_Policy.DeleteObject(m_Locator);
        }

        /// <summary>
        /// The default string representation of the class evaluated on the object when the class
        /// has one, else the text of the object.
        /// </summary>
        public string DefaultStringRepresentation
        {
            get
            {
                // Tries three sources in order: the class's OCL expression, then the loopback's
                // ToString, then this object's own ToString. When the OCL result is null it
                // returns an empty string instead of falling back to the other two.
                string expression = UmlClass.DefaultStringRepresentation;
                if (!string.IsNullOrEmpty(expression) && m_Policy.ServiceProvider != null)
                {
                    IOclService ocl = m_Policy.ServiceProvider.GetEcoService<IOclService>();
                    if (ocl != null)
                    {
                        IElement result = ocl.Evaluate(this, expression);
                        return result == null || result.AsObject == null ? string.Empty : result.AsObject.ToString();
                    }
                }
                object obj = EnsuredLoopBack();
                if (obj != null)
                    return obj.ToString();
                return ToString();
            }
        }

        public override string ToString()
        {
            // For a class named Person whose id key is 42 this gives "Person[42]"; an object
            // without an id gives just "Person".
            ObjectId id = Cache.GetIdByLocator(m_Locator);
            return UmlClass.Name + (id == null ? string.Empty : "[" + Convert.ToString(id.Key) + "]");
        }

        public IPropertyCollection Properties
        {
            get
            {
                // Created on first use without a lock.
                if (m_Properties == null)
                    m_Properties = new PropertyCollectionImpl(this);
                return m_Properties;
            }
        }

        internal PropertyImpl GetProperty(IStructuralFeature feature)
        {
            // The cast holds because the Properties getter only ever creates a
            // PropertyCollectionImpl.
            return ((PropertyCollectionImpl)Properties).Get(feature);
        }

        /// <summary>The running state machine of the object; null when its class has none.</summary>
        public IObjectStateMachine StateMachine
        {
            get
            {
                // Only a model state machine of the UmlStateMachine implementation yields a
                // running machine; any other kind, or none, gives null.
                Eco.UmlRt.Impl.UmlStateMachine model = UmlClass.StateMachine as Eco.UmlRt.Impl.UmlStateMachine;
                if (model == null)
                    return null;
                if (m_StateMachine == null)
                    m_StateMachine = new ObjectStateMachineImpl(this, model);
                return m_StateMachine;
            }
        }

        // IStateMachineAccess

        IObjectInstance Eco.FrameworkImpl.Frontside.IStateMachineAccess.GetOwner()
        {
            return this;
        }

        /// <summary>Sets the state attribute of the state's region to the state's name.</summary>
        void Eco.FrameworkImpl.Frontside.IStateMachineAccess.SetState(IState state)
        {
            Eco.UmlRt.Impl.UmlState s = (Eco.UmlRt.Impl.UmlState)state;
            // A region without a state attribute keeps no state. Otherwise the name is written
            // through the property, so its subscribers see the change.
            if (s.Region.StateAttribute != null)
                GetProperty(s.Region.StateAttribute).AsObject = s.Name;
        }

        IUndoService Eco.FrameworkImpl.Frontside.IStateMachineAccess.UndoService
        {
            get { return ServiceProvider.GetEcoService<IUndoService>(); }
        }

        // Methods

        public object Invoke(string methodName, params object[] parameters)
        {
            // A method whose body is given in the model (tagged value Eco.Body) runs that action
            // language body, with the arguments as variables named after the parameters; its code
            // method only hands on to Invoke.
            IMethod modelMethod = null;
            // Matches on the name alone, without parameter types; when several methods share the
            // name, the last one in Features is used.
            foreach (IFeature f in UmlClass.Features)
                if (f is IMethod && f.Name == methodName)
                    modelMethod = (IMethod)f;
            string body = modelMethod == null ? null : EcoTaggedValues.Body.GetValue(modelMethod.TaggedValues);
            // A trigger method fires its trigger (its code method only hands on to Invoke); its
            // body, if any, runs after the transition.
            if (modelMethod != null && (modelMethod.IsTrigger || modelMethod.Triggers.Count > 0) && StateMachine != null)
            {
                if (!m_StateMachine.Fire(modelMethod, parameters))
                    throw new InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sUnknownTriggerName(methodName) + " that can fire in the current state of " + ToString());
                return string.IsNullOrEmpty(body) ? null : InvokeBody(modelMethod, body, parameters);
            }
            if (!string.IsNullOrEmpty(body))
                return InvokeBody(modelMethod, body, parameters);
            // Used only when the method has neither a trigger nor an action body: the generated
            // instance's own method is called by reflection.
            object target = EnsuredLoopBack();
            if (target == null)
                throw new InvalidOperationException("The class " + UmlClass.Name + " has no code to invoke " + methodName + " on");
            // Searches public and non-public instance methods by name; when the type has more than
            // one overload of that name, GetMethod throws AmbiguousMatchException.
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null)
                throw new MissingMethodException(UmlClass.Name, methodName);
            try
            {
                return method.Invoke(target, parameters);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the method's own exception with its original stack trace, so callers
                // never see the reflection wrapper; the bare rethrow happens only when there is no
                // inner exception.
                if (e.InnerException != null)
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private object InvokeBody(IMethod method, string body, object[] parameters)
        {
            IModifiableVariableList vars = ServiceProvider.GetEcoService<IVariableFactoryService>().CreateVariableList();
            // Arguments are paired with model parameters by position. With parameters (a, b) and
            // arguments [1], only a = 1 is defined; any extra arguments are ignored.
            int i = 0;
            foreach (IParameter p in method.Parameters)
                if (parameters != null && i < parameters.Length)
                    vars.AddConstant(p.Name, parameters[i++]);
            IElement result = ServiceProvider.GetEcoService<IActionLanguageService>().Evaluate(this, body, vars);
            return result == null ? null : result.AsObject;
        }

        public object Invoke(IMethod method, IElement[] parameters)
        {
            if (method == null)
                throw new ArgumentNullException("method");
            // A null parameter array becomes zero arguments, and each null element becomes a null
            // argument.
            object[] args = new object[parameters == null ? 0 : parameters.Length];
            for (int i = 0; i < args.Length; i++)
                args[i] = parameters[i] == null ? null : parameters[i].AsObject;
            return Invoke(method.Name, args);
        }

        public object InvokeQuery(IMethod method, IElement[] parameters, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
        {
            // The subscribers are not used; the query runs as a plain Invoke.
            return Invoke(method, parameters);
        }

        // IElement: an object instance is a constant reference to itself

        public object AsObject
        {
            get
            {
                // Callers get the generated instance when the class has code, otherwise this
                // content object.
                object obj = EnsuredLoopBack();
                return obj ?? this;
            }
            set { throw new InvalidOperationException("An object instance cannot be assigned"); }
        }

        public IClassifier UmlType
        {
            get { return UmlClass; }
        }

        public ContentType ContentType
        {
            get { return ContentType.ObjectReference; }
        }

        public bool Mutable
        {
            get { return false; }
        }

        public bool ReadOnly
        {
            get { return true; }
        }

        public IEcoServiceProvider ServiceProvider
        {
            get { return m_Policy.ServiceProvider; }
        }

        public T GetValue<T>()
        {
            object value = AsObject;
            // Returns the loopback when it is a T, otherwise casts this content object; when
            // neither fits, the cast throws InvalidCastException.
            if (value is T)
                return (T)value;
            return (T)(object)this;
        }

        public void SetValue<T>(T value)
        {
            // Always throws, through the AsObject setter.
            AsObject = value;
        }

        public IList<T> GetAsIList<T>()
        {
            return new List<T> { GetValue<T>() };
        }

        public IElementCollection GetAsCollection()
        {
            return GetAsList();
        }

        public IElement CloneValue(bool readOnly)
        {
            // A read-only clone can be the object itself because its value never changes; a
            // writable clone is a new variable of the class that refers to this object.
            if (readOnly)
                return this;
            IElement result = m_Policy.VariableFactory.CreateVariable(UmlClass);
            result.Assign(this);
            return result;
        }

        public bool IsEqual(IElement element)
        {
            if (element == null)
                return false;
            IObject obj = element as IObject;
            // Accepts either an IObject, or an element whose value is a generated instance that
            // can provide its IObject. Equality means the resolved instance is this same content
            // object.
            if (obj == null && element.AsObject is IObjectProvider)
                obj = ((IObjectProvider)element.AsObject).AsIObject();
            return obj != null && obj.ObjectInstance == this;
        }

        public int GetIsEqualHashCode()
        {
            // Based on the locator, which IsEqual-equal elements share because they resolve to
            // this same instance.
            return m_Locator.GetHashCode();
        }

        public void Assign(IElement element)
        {
            throw new InvalidOperationException("An object instance cannot be assigned");
        }

        /// <summary>
        /// The value of an object instance is the object itself and never changes.
        /// </summary>
        public void SubscribeToValue(ISubscriber subscriber)
        {
        }

        event EventHandler IElement.ValueChanged
        {
            // Empty accessors: the handlers are stored nowhere and never raised.
            add { }
            remove { }
        }

        // Existence subscriptions

        private Publisher ExistencePublisher()
        {
            CacheLocator l = m_Locator as CacheLocator;
            // A locator that is not a CacheLocator has no publisher, and then subscribing does
            // nothing. Otherwise it uses the publisher at index Contents.Length, created on demand
            // by the true argument.
            return l == null ? null : l.GetPublisher(l.Contents.Length, true);
        }

        internal void SubscribeToExistence(ISubscriber subscriber)
        {
            Publisher p = ExistencePublisher();
            if (p != null)
                p.AddSubscription(subscriber);
        }

        private void AutoSubscribeExistence()
        {
            IAutoSubscriptionService service = m_Policy.AutoSubscriptionService;
            // When no auto-subscriber is active, nothing is registered.
            ISubscriber subscriber = service == null ? null : service.ActiveSubscriber;
            if (subscriber != null)
                SubscribeToExistence(subscriber);
        }

        // IContent: the members by loopback index, as the generated class sees them

        private IStructuralFeature FeatureByLoopbackIndex(int index)
        {
            IClass umlClass = UmlClass;
            // Maps the generated class's member index to a position in AllStructuralFeatures; a
            // negative or too-large position throws IndexOutOfRangeException.
            int featureIndex = umlClass.GetStructuralFeatureIndexByLoopbackIndex(index);
            if (featureIndex < 0 || featureIndex >= umlClass.AllStructuralFeatures.Count)
                throw new IndexOutOfRangeException("No member has the loopback index " + index);
            return umlClass.AllStructuralFeatures[featureIndex];
        }

        public object get_MemberByIndex(int index)
        {
            PropertyImpl p = GetProperty(FeatureByLoopbackIndex(index));
            // A multi-link is returned as the property object itself, which is the live list,
            // rather than as its value.
            if (p is MultiLinkPropertyImpl)
                return p;
            return p.AsObject;
        }

        public void set_MemberByIndex(int index, object value)
        {
            GetProperty(FeatureByLoopbackIndex(index)).AsObject = value;
        }

        public object get_MemberByIndex_OfflineAware(int index, Type type)
        {
            PropertyImpl p = GetProperty(FeatureByLoopbackIndex(index));
            MultiLinkPropertyImpl list = p as MultiLinkPropertyImpl;
            if (list != null)
            {
                // The property object is returned as it is when no type is asked for or when it
                // already fits the asked type; otherwise a typed adapter wraps it.
                if (type == null || type.IsInstanceOfType(list))
                    return list;
                lock (m_EcoLists)
                {
                    object result;
                    if (!m_EcoLists.TryGetValue(index, out result))
                    {
                        // The element type comes from the first generic argument: IList<Person>
                        // gives EcoListAdapter<Person>, and a non-generic type gives
                        // EcoListAdapter<object>.
                        Type elementType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                        result = Activator.CreateInstance(typeof(EcoListAdapter<>).MakeGenericType(elementType), list);
                        m_EcoLists[index] = result;
                    }
                    return result;
                }
            }
            object value = p.AsObject;
            // A null value asked for as a non-nullable value type becomes its default, so int
            // gives 0; int? keeps null.
            if (value == null && type != null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                return Activator.CreateInstance(type);
            return value;
        }

        public void set_MemberByIndex_OfflineAware(int index, object value, string memberName)
        {
            // Forwards to set_MemberByIndex; the member name plays no part.
            set_MemberByIndex(index, value);
        }

        public void LoopbackValid()
        {
            m_LoopBackValid = true;
        }

        public void AssertLoopbackUnassigned()
        {
            if (m_LoopBackValid && m_LoopBack != null)
                throw new InvalidOperationException("The content already belongs to an object");
        }

        /// <summary>
        /// Raised with the member name when a member of the object changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // The lock keeps two first subscribers from both attaching the per-member
                // handlers; after the first add, later adds only combine delegates.
                lock (this)
                {
                    m_PropertyChanged += value;
                    if (!m_PropertyChangedHooked)
                    {
                        m_PropertyChangedHooked = true;
                        // Publisher index i is the feature's position in AllStructuralFeatures.
                        // The name is a fresh local on each pass, so each handler reports its own
                        // member.
                        CacheLocator l = m_Locator as CacheLocator;
                        if (l != null)
                        {
                            IStructuralFeatureCollection features = UmlClass.AllStructuralFeatures;
                            for (int i = 0; i < features.Count; i++)
                            {
                                string name = features[i].Name;
                                l.GetPublisher(i, true).Event += delegate { RaisePropertyChanged(name); };
                            }
                        }
                    }
                }
            }
            remove
            {
                // Removing a handler leaves the publisher handlers attached; once no handler
                // remains, RaisePropertyChanged does nothing.
                lock (this)
                    m_PropertyChanged -= value;
            }
        }

        internal void RaisePropertyChanged(string name)
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot cause a null call.
            PropertyChangedEventHandler handler = m_PropertyChanged;
            if (handler != null)
                handler(m_LoopBack ?? this, new PropertyChangedEventArgs(name));
        }
    }
}
