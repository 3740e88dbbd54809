/*
 * Caches, for one service provider, the results of access-group enable, visible and view-enable
 * expressions and of global-action enable and visible checks, so the UI can read them repeatedly
 * without re-evaluating. The service keeps one result memory per access group or global action in
 * locked dictionaries. Each memory computes its values while an EventSubscriber collects
 * subscriptions. When a subscribed value changes, the memory marks itself out of date and notifies
 * its own publisher; global-action memories also notify the service-wide publisher. With async
 * handling on, notifications go out on a queued task that then recomputes. Deactivation and
 * CleanForFree release every memory.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Eco.Framework;
using Eco.Handles;
using Eco.Services;
using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Actions.Runtime
{
    public class GlobalActionAndAccessGroupRuntimeService : EcoSpacePart, IGlobalActionAndAccessGroupService
    {
        /// <summary>
        /// A new service is registered only when none exists yet, so repeated calls keep the first
        /// instance and its cached results.
        /// </summary>
        public static void InstallAsEcoService(IEcoServiceProvider sp)
        {
            var iagrs = sp.GetEcoService<IGlobalActionAndAccessGroupService>();
            if (iagrs == null)
                sp.RegisterEcoService<IGlobalActionAndAccessGroupService>(new GlobalActionAndAccessGroupRuntimeService(sp));
        }

        /// <summary>
        /// A null expression result counts as false. Any non-null value is cast straight to bool,
        /// so it must be a boxed bool.
        /// </summary>
        public static bool AsNullableBool(object value)
        {
            if (value == null) return false;
            else return (bool)value;
        }

        private IEcoServiceProvider _es;

        public Func<bool> IsModalOkEnabled { get; set; }
        public Func<bool> IsUndoEnabled { get; set; }
        public Func<bool> IsExitEnabled { get; set; }

        /// <summary>
        /// Holds one memory per access group. AccessGroupRuntime does not override Equals or
        /// GetHashCode, so groups are matched by reference.
        /// </summary>
        Dictionary<AccessGroupRuntime, AccessGroupRuntimeResultMemory> _resultMemory = new Dictionary<AccessGroupRuntime, AccessGroupRuntimeResultMemory>();
        Dictionary<GlobalActionRuntime, GlobalActionRuntimeResultMemory> _resultMemoryGlobalActions = new Dictionary<GlobalActionRuntime, GlobalActionRuntimeResultMemory>();
        /// <summary>
        /// This publisher is null before DoActivate and after cleanup, so
        /// ChangeInAnyGlobalActionEnableOrVisiblePublisher returns null in those periods.
        /// </summary>
        Publisher _publisherOneGlobalActionWasInvalidated;

        public GlobalActionAndAccessGroupRuntimeService(IEcoServiceProvider es)
        {
            _es = es;
        }

        protected override void DoDeactivate()
        {
            CleanUpAllMemory();
        }

        protected override void DoActivate()
        {
            // A new publisher is created on each activation, because cleanup nulls the previous
            // one.
            _publisherOneGlobalActionWasInvalidated = new Publisher();
            base.DoActivate();
        }

        /// <summary>
        /// Each memory releases its subscriptions and publisher before its dictionary is cleared.
        /// The two dictionaries are locked one at a time, and the service-wide publisher is
        /// released between them. Memories requested later are built fresh.
        /// </summary>
        void CleanUpAllMemory()
        {
            lock (_resultMemory)
            {
                foreach (AccessGroupRuntimeResultMemory agr in _resultMemory.Values)
                    agr.CleanForFree();
                _resultMemory.Clear();
            }
            if (_publisherOneGlobalActionWasInvalidated != null)
            {
                _publisherOneGlobalActionWasInvalidated.CleanForFree();
                _publisherOneGlobalActionWasInvalidated = null;
            }
            lock (_resultMemoryGlobalActions)
            {
                foreach (GlobalActionRuntimeResultMemory ga in _resultMemoryGlobalActions.Values)
                    ga.CleanForFree();
                _resultMemoryGlobalActions.Clear();
            }
        }

        public IEcoServiceProvider SP
        {
            get { return _es; }
        }

        public override void CleanForFree()
        {
            CleanUpAllMemory();
        }

        /// <summary>
        /// Creates the memory on the first request for this group. Every call then runs
        /// EnsureUpToDate, which does work only while the memory is out of date, so callers never
        /// need to refresh it themselves.
        /// </summary>
        public AccessGroupRuntimeResultMemory GetAccessGroupRuntimeResultMemory(AccessGroupRuntime ag)
        {
            lock (_resultMemory)
            {
                if (!_resultMemory.TryGetValue(ag, out AccessGroupRuntimeResultMemory result))
                {
                    result = new AccessGroupRuntimeResultMemory(this, ag);
                    _resultMemory.Add(ag, result);
                }
                result.EnsureUpToDate();
                return result;
            }
        }

        /// <summary>
        /// Unlike the access-group lookup, this one does not refresh. The global-action memory
        /// refreshes itself when IsEnabled, IsVisible or IsPendingRefresh is read.
        /// </summary>
        public GlobalActionRuntimeResultMemory GetGlobalActionRuntimeResultMemory(GlobalActionRuntime ga)
        {
            lock (_resultMemoryGlobalActions)
            {
                if (!_resultMemoryGlobalActions.TryGetValue(ga, out GlobalActionRuntimeResultMemory result))
                {
                    result = new GlobalActionRuntimeResultMemory(this, ga);
                    _resultMemoryGlobalActions.Add(ga, result);
                }
                return result;
            }
        }

        public Publisher ChangeInAnyGlobalActionEnableOrVisiblePublisher => _publisherOneGlobalActionWasInvalidated;

        /// <summary>
        /// Each global-action memory calls this when it is invalidated, so one publisher carries
        /// changes for all global actions.
        /// </summary>
        internal void OneGlobalActionWasInvalidated()
        {
            _publisherOneGlobalActionWasInvalidated.Send(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Caches one global action's enabled and visible results, together with the subscriptions
    /// whose changes invalidate them.
    /// </summary>
    public class GlobalActionRuntimeResultMemory
    {
        GlobalActionAndAccessGroupRuntimeService _iagrs;
        GlobalActionRuntime _ga;
        Publisher _publisherGlobalActionInvalidated = new Publisher();
        /// <summary>
        /// Collects the subscriptions taken while Enable runs; any change it hears triggers
        /// _subscriber_Receive.
        /// </summary>
        EventSubscriber _subscriber;
        /// <summary>
        /// _isOutOfDate starts true so the first read computes the values. _isPendingRefresh stops
        /// a second refresh from being queued while one is still outstanding.
        /// </summary>
        bool _isOutOfDate;
        bool _isPendingRefresh;
        bool _isEnabled;
        bool _isVisible;

        public GlobalActionRuntimeResultMemory(GlobalActionAndAccessGroupRuntimeService iagrs, GlobalActionRuntime ga)
        {
            _iagrs = iagrs;
            _ga = ga;
            _isOutOfDate = true;
            if (_subscriber != null) _subscriber.CleanForFree();
            _subscriber = new EventSubscriber();
            _subscriber.Receive += _subscriber_Receive;
        }

        public Publisher GlobalActionAsSubscribablePublisher
        {
            get { return _publisherGlobalActionInvalidated; }
        }

        public bool IsEnabled
        {
            get
            {
                EnsureUpToDate();
                return _isEnabled;
            }
        }

        public bool IsPendingRefresh { get { EnsureUpToDate(); return _isPendingRefresh; } }

        /// <summary>
        /// While the memory is out of date, both values read false until the refresh task runs,
        /// even if they were true before. The task evaluates the action's Enable, taking visibility
        /// from its out parameter, and publishes only if a value differs from those cleared falses.
        /// Example: Enable returns true with visibility false, so enabled changes and
        /// PublishSend(false) is called; both false means nothing is sent.
        /// </summary>
        public void EnsureUpToDate()
        {
            if (_isOutOfDate)
            {
                _isEnabled = false;
                _isVisible = false;
                if (!_isPendingRefresh)
                {
                    _isPendingRefresh = true;
                    _iagrs.SP.GetEcoService<IAsyncSupportService>().PerformTaskNowIfInAsyncThread(() =>
                       {
                           // Cleared before evaluation starts, so a later EnsureUpToDate can queue
                           // a new refresh once this one is running.
                           _isPendingRefresh = false;
                           bool localIsEnabled, localIsVisible;
                           // Model reads made by Enable inside this scope subscribe _subscriber,
                           // which is how later changes reach _subscriber_Receive.
                           using (_iagrs.SP.GetEcoService<IAutoSubscriptionService>().StartSubscribe(_subscriber.AsISubscriber,""))
                           {
                               EcoSpace es = _iagrs.SP.GetEcoService<IEcoSpaceService>() as EcoSpace;
                               localIsEnabled = _ga.Enable(es, null, null, out bool b);
                               localIsVisible = b;
                           }
                           _isOutOfDate = false;
                           if (localIsVisible != _isVisible || localIsEnabled != _isEnabled)
                           {
                               _isVisible = localIsVisible;
                               _isEnabled = localIsEnabled;
                               PublishSend(false);
                           }
                       }
                    );
                }
            }
        }

        public bool IsVisible
        {
            get
            {
                EnsureUpToDate();
                return _isVisible;
            }
        }

        /// <summary>
        /// Drops every current subscription, because the next refresh takes a fresh set. Then it
        /// marks the cache stale and notifies listeners.
        /// </summary>
        void _subscriber_Receive(object sender, EventArgs e)
        {
            _subscriber.CancelAllSubscriptions();
            _isOutOfDate = true;
            PublishSend(true);
        }

        /// <summary>
        /// With async handling on, the send happens on a queued task; after a change-triggered
        /// send, the same task starts the refresh. Without async handling, only change-triggered
        /// calls send, and the next property read does the refresh.
        /// </summary>
        void PublishSend(bool onreceive)
        {
            if (_iagrs.SP.GetEcoService<IAsyncSupportService>().AsyncHandlingEnabled)
            {
                _iagrs.SP.GetEcoService<IAsyncSupportService>().PerformTaskAsync(() =>
                   {
                       _publisherGlobalActionInvalidated.Send(this, EventArgs.Empty);
                       _iagrs.OneGlobalActionWasInvalidated();
                       if (onreceive) EnsureUpToDate();
                   }
                );
            }
            else
            {
                if (onreceive)
                {
                    _publisherGlobalActionInvalidated.Send(this, EventArgs.Empty);
                    _iagrs.OneGlobalActionWasInvalidated();
                }
            }
        }

        /// <summary>
        /// Releases the subscriber and publisher and drops all references. Every other member
        /// dereferences these fields, so the memory cannot be used afterwards.
        /// </summary>
        internal void CleanForFree()
        {
            _subscriber.CancelAllSubscriptions();
            _subscriber.CleanForFree();
            _subscriber = null;
            _publisherGlobalActionInvalidated.CleanForFree();
            _publisherGlobalActionInvalidated = null;
            _ga = null;
            _iagrs = null;
        }
    }

    /// <summary>
    /// Caches one access group's enable, visible and view-enable results, together with the
    /// subscriptions whose changes invalidate them.
    /// </summary>
    public class AccessGroupRuntimeResultMemory
    {
        IGlobalActionAndAccessGroupService _iagrs;
        AccessGroupRuntime _ag;
        Publisher _publisher = new Publisher();
        EventSubscriber _subscriber;
        bool _isOutOfDate;
        bool _isEnabled;
        bool _isVisible;
        bool _isViewEnable;

        public AccessGroupRuntimeResultMemory(IGlobalActionAndAccessGroupService iagrs, AccessGroupRuntime ag)
        {
            _iagrs = iagrs;
            _ag = ag;
            _isOutOfDate = true;
            if (_subscriber != null) _subscriber.CleanForFree();
            _subscriber = new EventSubscriber();
            _subscriber.Receive += _subscriber_Receive;
        }

        public Publisher AccessGroupAsSubscribablePublisher
        {
            get { return _publisher; }
        }

        public bool IsEnabled
        {
            get
            {
                EnsureUpToDate();
                return _isEnabled;
            }
        }

        /// <summary>
        /// Before evaluation, each flag is set to true when its expression is empty (enable also
        /// when the group acts as an interest group) and false otherwise. The task then evaluates
        /// each non-empty expression with OCL EvaluateAndSubscribe, with no root object,
        /// subscribing _subscriber; a null result becomes false. Example: EnableExpression is empty
        /// and VisibleExpression is set, so enabled is true at once and visible is false until the
        /// task evaluates it.
        /// </summary>
        public void EnsureUpToDate()
        {
            if (_isOutOfDate)
            {
                if (string.IsNullOrEmpty(_ag.EnableExpression) || _ag.ActAsInterestGroup) _isEnabled = true;
                else _isEnabled = false;
                if (string.IsNullOrEmpty(_ag.VisibleExpression)) _isVisible = true;
                else _isVisible = false;
                if (string.IsNullOrEmpty(_ag.ViewEnableExpression)) _isViewEnable = true;
                else _isViewEnable = false;
                _iagrs.SP.GetEcoService<IAsyncSupportService>().PerformTaskNowIfInAsyncThread(() =>
                  {
                      if (!string.IsNullOrEmpty(_ag.EnableExpression) && !_ag.ActAsInterestGroup)
                          _isEnabled = GlobalActionAndAccessGroupRuntimeService.AsNullableBool(_iagrs.SP.GetEcoService<IOclService>().EvaluateAndSubscribe(null, _ag.EnableExpression, _subscriber.AsISubscriber, _subscriber.AsISubscriber).AsObject);
                      else
                          _isEnabled = true;
                      if (!string.IsNullOrEmpty(_ag.VisibleExpression)) _isVisible = GlobalActionAndAccessGroupRuntimeService.AsNullableBool(_iagrs.SP.GetEcoService<IOclService>().EvaluateAndSubscribe(null, _ag.VisibleExpression, _subscriber.AsISubscriber, _subscriber.AsISubscriber).AsObject);
                      else _isVisible = true;
                      if (!string.IsNullOrEmpty(_ag.ViewEnableExpression)) _isViewEnable = GlobalActionAndAccessGroupRuntimeService.AsNullableBool(_iagrs.SP.GetEcoService<IOclService>().EvaluateAndSubscribe(null, _ag.ViewEnableExpression, _subscriber.AsISubscriber, _subscriber.AsISubscriber).AsObject);
                      else _isViewEnable = true;
                      _isOutOfDate = false;
                      // Publishes even when no value changed, unlike the global-action memory.
                      // With false passed, this sends only under async handling and chains no
                      // refresh.
                      PublishSend(false);
                  }
               );
                // Marked current as soon as the task is handed over, whether or not it has run
                // yet. Reads in the meantime get the provisional values instead of scheduling
                // again.
                _isOutOfDate = false;
            }
        }

        public bool IsVisible
        {
            get
            {
                EnsureUpToDate();
                return _isVisible;
            }
        }

        public bool IsViewEnabled
        {
            get
            {
                EnsureUpToDate();
                return _isViewEnable;
            }
        }

        /// <summary>
        /// Behaves the same as the global-action memory: it cancels the old subscriptions, marks
        /// the cache stale and notifies listeners.
        /// </summary>
        void _subscriber_Receive(object sender, EventArgs e)
        {
            _subscriber.CancelAllSubscriptions();
            _isOutOfDate = true;
            PublishSend(true);
        }

        /// <summary>
        /// Under async handling, a change-triggered send also queues a recompute. Otherwise only
        /// change-triggered calls send, and the recompute waits for the next read.
        /// </summary>
        void PublishSend(bool onreceive)
        {
            if (_iagrs.SP.GetEcoService<IAsyncSupportService>().AsyncHandlingEnabled)
            {
                _iagrs.SP.GetEcoService<IAsyncSupportService>().PerformTaskAsync(() =>
                   {
                       _publisher.Send(this, EventArgs.Empty);
                       if (onreceive) EnsureUpToDate();
                   }
                );
            }
            else
            {
                if (onreceive)
                {
                    _publisher.Send(this, EventArgs.Empty);
                }
            }
        }

        internal void CleanForFree()
        {
            _subscriber.CancelAllSubscriptions();
            _subscriber.CleanForFree();
            _subscriber = null;
            _publisher.CleanForFree();
            _publisher = null;
            _ag = null;
            _iagrs = null;
        }
    }

    /// <summary>
    /// Defines an access group: the action and view-model ids it refers to, three optional
    /// expressions and flags. Its runtime state comes from the service's result memory for the
    /// given EcoSpace.
    /// </summary>
    public class AccessGroupRuntime
    {
        public List<string> ActionIdRefs = new List<string>();
        public List<string> ViewModelIdRefs = new List<string>();
        public string Identity { get; internal set; }
        public string Name { get; internal set; }
        public string EnableExpression { get; internal set; }
        public string VisibleExpression { get; internal set; }
        public string ViewEnableExpression { get; internal set; }
        /// <summary>
        /// When true, enable is always reported as true and EnableExpression is never evaluated.
        /// </summary>
        public bool ActAsInterestGroup { get; internal set; }
        /// <summary>
        /// This flag and the other *Used flags are true exactly when the matching expression is
        /// non-empty, which is when the memory evaluates it instead of defaulting to true.
        /// </summary>
        public bool IsVisibleUsed => !String.IsNullOrEmpty(VisibleExpression);
        public ITaggedValueCollection TaggedValues { get; internal set; }
        public bool IsEnabledUsed => !String.IsNullOrEmpty(EnableExpression);
        public bool IsViewEnabledUsed => !String.IsNullOrEmpty(ViewEnableExpression);
        /// <summary>
        /// Reads the RuntimeDefaultOnViews tag with false passed as the fallback. TaggedValues must
        /// be assigned before this property is read.
        /// </summary>
        public bool IsRuntimeDefaultOnViews => TaggedValues.ValueForTagBoolean("RuntimeDefaultOnViews", false);

        public XElement XElementRef { get; internal set; }

        /// <summary>
        /// Fetching the publisher also brings the memory up to date, because the service refreshes
        /// it on every lookup.
        /// </summary>
        public Publisher AccessGroupAsSubscribablePublisher(EcoSpace es)
        {
            AccessGroupRuntimeResultMemory agrrm = GetAccessGroupRuntimeMemory(es);
            return agrrm.AccessGroupAsSubscribablePublisher;
        }

        AccessGroupRuntimeResultMemory GetAccessGroupRuntimeMemory(EcoSpace es)
        {
            return es.GetEcoService<IGlobalActionAndAccessGroupService>().GetAccessGroupRuntimeResultMemory(this);
        }

        /// <summary>
        /// Each of these queries goes through the service lookup, so the memory is created and
        /// refreshed as needed.
        /// </summary>
        public bool IsEnabled(EcoSpace es)
        {
            return GetAccessGroupRuntimeMemory(es).IsEnabled;
        }

        public bool IsViewEnabled(EcoSpace es)
        {
            return GetAccessGroupRuntimeMemory(es).IsViewEnabled;
        }

        public bool IsVisible(EcoSpace es)
        {
            return GetAccessGroupRuntimeMemory(es).IsVisible;
        }

    }
}
