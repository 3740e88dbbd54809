using System;
using System.Collections;
using System.Windows.Data;
using Eco.Subscription;

namespace Eco.Handles
{
    /// <summary>
    /// A WPF data provider over an element handle: Data is the handle's current row (its first
    /// RenderedTuple, an IElementProvider), so bindings in a panel reach the row's columns by name.
    /// The provider refreshes when the handle's element changes.
    /// </summary>
    public class EcoObjectDataProvider : DataSourceProvider
    {
        private readonly ElementHandle _handle;
        private readonly EventSubscriber _elementSubscriber = new EventSubscriber();

        public EcoObjectDataProvider(ElementHandle handle)
        {
            _handle = handle;
            _elementSubscriber.Receive += (s, e) => Refresh();
            Refresh();
        }

        public ElementHandle Handle
        {
            get { return _handle; }
        }

        protected override void BeginQuery()
        {
            object row = null;
            Exception error = null;
            try
            {
                _elementSubscriber.CancelAllSubscriptions();
                if (_handle != null)
                {
                    _handle.SubscribeToElement(_elementSubscriber.AsISubscriber);
                    IList list = _handle.GetList();
                    if (list != null && list.Count > 0)
                        row = list[0];
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            OnQueryFinished(row, error, null, null);
        }
    }
}
