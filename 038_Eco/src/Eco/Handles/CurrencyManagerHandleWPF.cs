/*
 * Tracks the current item of a WPF CollectionView and exposes it as an ECO element. The view comes
 * from an assigned CollectionViewSource or, failing that, from the default view of the root
 * handle, and the handle listens to its CurrentChanged event. When the current item changes,
 * PositionChanged records the chosen element and marks the subscription out of date.
 * DeriveAndSubscribe then evaluates the optional expression, moves the view to the matching item
 * or to the first one, and stores the current element. Position moves are dispatched to the main
 * thread in a truly async context, and the view is dropped and found again whenever the source
 * changes or the handle is disabled.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;

namespace Eco.Handles
{
    [ToolboxItem(true)]
    public sealed class CurrencyManagerHandleWPF : AbstractCursorHandle
    {
        /// <summary>
        /// Nesting counter. DeriveAndSubscribe returns early when it is above one, and
        /// PositionChanged only forces a derivation when it is zero, so moves made during a
        /// derivation do not recurse.
        /// </summary>
        private int _reentry = 0;
        private string _OptionalCurrencyExpression = "";
        private CollectionViewSource _CollectionViewSource;
        private CollectionView _CollectionView;
        /// <summary>
        /// Element that was current after the last CurrentChanged. While it is set,
        /// DeriveAndSubscribe does not jump to the expression result, and each derivation clears
        /// it.
        /// </summary>
        private IElement _UserWishedElement = null;

        protected override bool AutoQueue
        {
            get
            {
                return false;
            }
        }

        public event EventHandler CollectionViewSourceChanged;

        private void OnCollectionViewSourceChanged()
        {
            if (CollectionViewSourceChanged != null)
                CollectionViewSourceChanged(this, EventArgs.Empty);
        }

        public CollectionViewSource CollectionViewSource
        {
            get { return _CollectionViewSource; }
            set
            {
                _CollectionViewSource = value;
                // The view of the old source is dropped; the next read finds the new one.
                if (_CollectionView != null)
                    _CollectionView.CurrentChanged -= PositionChanged;
                _CollectionView = null;
                // Marking the subscription out of date and calling ElementChanged makes the
                // current element get derived again from the new view.
                MarkSubscriptionOutOfDate();
                OnCollectionViewSourceChanged();
                ElementChanged();
            }
        }

        /// <summary>
        /// When enabled, reading CollectionView finds and hooks the view if needed before
        /// refreshing it. When disabled, the view is unhooked and forgotten, so its CurrentChanged
        /// no longer reaches the handle.
        /// </summary>
        protected override void EffectiveEnabledChanged()
        {
            if (EffectiveEnabled)
            {
                if (CollectionView != null)
                {
                    CollectionView.Refresh();
                }
            }
            else
            {
                if (_CollectionView != null)
                    _CollectionView.CurrentChanged -= PositionChanged;
                _CollectionView = null;
            }
        }

        /// <summary>
        /// Works for any ItemsControl whose ItemsSource is a CollectionView or a
        /// CollectionViewSource. A null control, or any other kind of source such as a plain list,
        /// gives null.
        /// </summary>
        public static IElement CurrentElement(ItemsControl control)
        {
            if (control == null)
                return null;

            if (control.ItemsSource is CollectionView)
                return GetCurrentAsElement(control.ItemsSource as CollectionView);
            if (control.ItemsSource is CollectionViewSource)
                return GetCurrentAsElement((control.ItemsSource as CollectionViewSource).View as CollectionView);

            return null;
        }

        public IElement CurrentElement()
        {
            EnsureInternalElement();
            return GetCurrentAsElement(CollectionView);
        }

        /// <summary>
        /// Returns the element's AsObject cast to T, or default(T) when there is no current
        /// element. The cast throws InvalidCastException if the object is not a T.
        /// </summary>
        public T CurrentElement<T>(ItemsControl c)
        {
            IElement e = CurrentElement(c);
            if (e != null)
                return (T)e.AsObject;
            return default(T);
        }

        /// <summary>
        /// A current item that does not implement IElementProvider, including a null item, gives
        /// null.
        /// </summary>
        private static IElement GetCurrentAsElement(CollectionView collectionView)
        {
            if (collectionView.CurrentItem is IElementProvider)
                return (collectionView.CurrentItem as IElementProvider).Element;
            return null;
        }

        /// <summary>
        /// The old and new views are compared in finally, so the handler swap runs even if the
        /// lookup throws. In that case now is still null, so the old view is unhooked and the field
        /// is cleared.
        /// </summary>
        private void FindAndListenToCollectionView()
        {
            CollectionView old = _CollectionView;
            CollectionView now = null;
            try
            {
                // A view from the assigned source wins. Otherwise WPF's default view for the root
                // handle object is used, and WPF returns the same view for the same object.
                if (CollectionViewSource != null && CollectionViewSource.View is CollectionView)
                {
                    now = CollectionViewSource.View as CollectionView;
                }
                else
                {
                    if (RootHandle == null)
                        throw new InvalidOperationException("Must have a roothandle or a CollectionViewSource");
                    if (RootHandle != null)
                    {
                        now = CollectionViewSource.GetDefaultView(RootHandle) as CollectionView;
                    }
                }
            }
            finally
            {
                if (!ReferenceEquals(old, now))
                {
                    // Removing the handler with a fresh delegate works because delegates compare
                    // equal by target and method.
                    var ev = new EventHandler(PositionChanged);
                    if (old != null)
                    {
                        old.CurrentChanged -= ev;
                    }

                    if (now != null)
                    {
                        now.CurrentChanged += ev;
                    }

                    _CollectionView = now;
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CollectionView CollectionView
        {
            // Lazy: the view is found on the first read after it has been cleared. In a truly
            // async context the lookup is also dispatched to the main thread.
            get
            {
                if (this._CollectionView == null)
                {
                    FindAndListenToCollectionView();
                    var async = this.GetEcoService<IAsyncSupportService>();
                    if (async != null && async.CurrentContextIsTrulyAsync)
                    {
                        async.DispatchTaskToMainThread(() => { FindAndListenToCollectionView(); });
                    }
                }

                return this._CollectionView;
            }
        }

        /// <summary>
        /// Records the new current element so the next derivation keeps it instead of jumping to
        /// the expression result. If PushIndexChange is set and no derivation is running, the
        /// derivation happens at once.
        /// </summary>
        private void PositionChanged(object sender, EventArgs e)
        {
            MarkSubscriptionOutOfDate();
            _UserWishedElement = GetCurrentAsElement(CollectionView);
            if (PushIndexChange && _reentry == 0)
                EnsureInternalElement();
        }

        public bool PushIndexChange { get; set; }

        /// <summary>
        /// Unhooking is done inside try so that base.Dispose runs even if it fails.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this._CollectionView != null)
                {
                    _CollectionView.CurrentChanged -= PositionChanged;
                    _CollectionView = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int Position
        {
            // Returns -1, WPF's value for no current item, in design mode or before the view has
            // been found. Setting the value is ignored in those cases, and a set never forces a
            // lookup.
            get
            {
                if (!DesignMode && this._CollectionView != null)
                    return this._CollectionView.CurrentPosition;
                return -1;
            }
            set
            {
                if (!DesignMode && this._CollectionView != null)
                {
                    MoveToPositionAsyncSafe(value);
                }
            }
        }

        public bool AutoSelectFirst { get; set; }

        protected override void DeriveAndSubscribe(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
        {
            // The counter is raised before the check and lowered in finally. Nested calls, such as
            // those triggered by a position move, return without doing work, and the count stays
            // balanced.
            _reentry++;
            try
            {
                if (_reentry > 1)
                    return;

                if (EffectiveEnabled)
                {
                    var b = EffectiveRootValue();
                    IOclService svc = (IOclService) GetEcoService(typeof (IOclService));
                    IElement too = null;
                    if (svc != null)
                        too = svc.EvaluateAndSubscribe(b, EffectiveVariables(), OptionalCurrencyExpression,
                                                       valueChangeSubscriber, resubscribeSubscriber);
                    // An element that wraps another element is unwrapped so that its AsObject can
                    // be compared with the view's items.
                    if (too is IElementProvider)
                        too = (too as IElementProvider).Element;

                    if (CollectionView != null)
                    {
                        // Follows the expression result only when no item was chosen since the
                        // last derivation. Example: with items A, B, C and a result of B, count is
                        // 0 at A and 1 at B, so MoveToPositionAsyncSafe(1) is called.
                        if (too != null && _UserWishedElement == null)
                        {
                            int count = 0;
                            try
                            {
                                foreach (object o in CollectionView)
                                {
                                    if (o is IElementProvider && (o as IElementProvider).Element != null &&
                                        (o as IElementProvider).Element.AsObject == too.AsObject)
                                    {
                                        MoveToPositionAsyncSafe(count);
                                        break;
                                    }
                                    count++;
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // Example: with three items, no current item (-1) and AutoSelectFirst
                            // set, Position = 0 selects the first item.
                            if (CollectionView.CurrentPosition == -1 && AutoSelectFirst && CollectionView.Count > 0)
                                Position = 0;
                        }
                        // In a truly async context the move above is only dispatched, so this read
                        // can still see the earlier current item.
                        InternalElement = GetCurrentAsElement(CollectionView);
                        
                        // Without a value subscriber nothing reports changes in the result, so the
                        // subscription is marked out of date and the element is derived again when
                        // next needed.
                        if (valueChangeSubscriber == null)
                            MarkSubscriptionOutOfDate();
                    }
                    else
                        InternalElement = null;

                    // Cleared so that the next derivation follows the expression again.
                    _UserWishedElement = null;
                }
            }
            finally
            {
                _reentry--;
            }
        }

        /// <summary>
        /// In a truly async context the move runs on the main thread, and only if the position is
        /// still the one captured here. Example: if 2 was captured and the position is 4 by the
        /// time the task runs, the move is skipped, so a newer choice is kept.
        /// </summary>
        private void MoveToPositionAsyncSafe(int newpos)
        {
            var support = EcoServiceHelper.GetAsyncSupportService(RootHandle);
            if (support.CurrentContextIsTrulyAsync)
            {
                var poswhenentering = _CollectionView.CurrentPosition;
                support.DispatchTaskToMainThread(() =>
                    {
                        if (poswhenentering == _CollectionView.CurrentPosition)
                            _CollectionView.MoveCurrentToPosition(newpos);
                    });
            }
            else
                _CollectionView.MoveCurrentToPosition(newpos);
        }

        /// <summary>
        /// Empty by default. DeriveAndSubscribe evaluates it against the effective root value to
        /// pick the element that should become current.
        /// </summary>
        public string OptionalCurrencyExpression
        {
            get { return _OptionalCurrencyExpression; }
            set { _OptionalCurrencyExpression = value; }
        }
    }
}
