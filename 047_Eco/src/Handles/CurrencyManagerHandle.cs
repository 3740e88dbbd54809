/*
 * Exposes the current row of a WinForms CurrencyManager as the handle's element, so the handle
 * follows list navigation on a form. The manager is looked up lazily in the BindingContext of the
 * control set as BindingContext. The lookup key is the BindingSource when one is set, otherwise
 * the RootHandle, and the manager is cached with PositionChanged and ItemChanged listeners
 * attached. Those events, and any change of BindingContext or BindingSource, mark the subscription
 * out of date, after which DeriveAndSubscribe reads the current row again. The static
 * CurrentElement helpers give the same current-row lookup for any bound control without a handle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.WinForm;
using Eco.Globalization;
using Eco.Windows.Forms;

namespace Eco.Handles
{
    [ToolboxBitmap(typeof(CurrencyManagerHandle), "Eco.Handles.CurrencyManagerHandle.bmp")]
    [ToolboxItem(true)]
    [ToolboxItemFilter("System.Windows.Forms")]
    [Designer("Eco.Handles.Design.CurrencyManagerHandleDesigner, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(System.ComponentModel.Design.IDesigner))]
    [LocalizableCategoryAttribute(typeof(Eco.Handles.CurrencyManagerHandle), "ComponentCategoryWinforms")]
    public class CurrencyManagerHandle : AbstractCursorHandle
    {
        /// <summary>
        /// Control whose BindingContext supplies the currency manager; while it is null, the
        /// manager lookup throws.
        /// </summary>
        private System.Windows.Forms.Control bindingContext = null;
        /// <summary>
        /// When set, used as the BindingContext key instead of the root handle.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource = null;

        protected override bool AutoQueue
        {
            get { return false; }
        }

        public event EventHandler BindingContextChanged;
        private void OnBindingContextChanged()
        {
            if (BindingContextChanged != null)
                BindingContextChanged(this, EventArgs.Empty);
        }

        [LocalizableCategory(typeof(FormsStringRes), "sCategoryConnections"),
        LocalizableDescription(typeof(FormsStringRes), "sBindingContextControl"),
        DefaultValue(null)]
        public System.Windows.Forms.Control BindingContext
        {
            get { return this.bindingContext; }
            set
            {
                this.bindingContext = value;
                // The cached manager was found through the old control, so it is dropped with its
                // listeners; the next CurrencyManager read looks it up again.
                this.ReleaseCurrencyManager();
                this.OnBindingContextChanged();
                this.ElementChanged();
            }
        }

        [LocalizableCategory(typeof(FormsStringRes), "sCategoryConnections"),
        LocalizableDescription(typeof(FormsStringRes), "sBindingContextControl"),
        DefaultValue(null)]
        public System.Windows.Forms.BindingSource BindingSource
        {
            get { return this.bindingSource; }
            set
            {
                this.bindingSource = value;
                // The lookup key changes, so the cached manager no longer applies.
                this.ReleaseCurrencyManager();
                this.ElementChanged();
            }
        }

        /// <summary>
        /// Returns null when the control is null or has no connected data source, whereas the
        /// two-argument overload throws in those cases.
        /// </summary>
        public static IElement CurrentElement(System.Windows.Forms.Control control)
        {
            if (control == null)
                return null;
            object datasource = EcoWinFormHelper.ConnectedDataSource(control);
            if (datasource == null)
                return null;
            return CurrentElement(datasource, control);
        }

        /// <summary>
        /// No current row gives default(T); an element whose AsObject is not a T makes the cast
        /// throw.
        /// </summary>
        public static T CurrentElement<T>(System.Windows.Forms.Control c)
        {
        	IElement ie = CurrentElement(c);
        	if (ie != null)
                return (T)ie.AsObject;
            return default(T);
        }

        public static IElement CurrentElement(object datasource, System.Windows.Forms.Control control)
        {
            if (datasource == null)
                throw new ArgumentNullException("datasource");
            if (control == null)
                throw new ArgumentNullException("control");
            // The BindingContext indexer can return a PropertyManager for a non-list source, and
            // anything but a CurrencyManager raises ArgumentException.
            System.Windows.Forms.CurrencyManager cm = control.BindingContext[datasource] as System.Windows.Forms.CurrencyManager;
            if (cm == null)
                throw new ArgumentException(FormsStringRes.CannotFindBindingContext(control.Name));

            return GetCurrentAsElement(cm);
        }

        private static IElement GetCurrentAsElement(System.Windows.Forms.CurrencyManager currencyManager)
        {
            // Null when there is no current row (position -1 or an empty list) or when the row
            // object is not an IElementProvider.
            if (currencyManager.Position != -1 && currencyManager.Count > 0 && currencyManager.Current is IElementProvider)
                return ((IElementProvider) currencyManager.Current).Element;
            else
                return null;
        }

        /// <summary>
        /// Cached manager with this handle's listeners attached; null means not yet found or
        /// already released.
        /// </summary>
        private System.Windows.Forms.CurrencyManager m_currencyManager = null;

        private void ReleaseCurrencyManager()
        {
            if (m_currencyManager != null)
            {
                // A new delegate over the same target and method compares equal, so this removes
                // the handler added earlier.
                m_currencyManager.PositionChanged -= new System.EventHandler(this.PositionChanged);
                m_currencyManager.ItemChanged -= new System.Windows.Forms.ItemChangedEventHandler(this.ItemChanged);
                m_currencyManager = null;
            }
            // the element is derived again, from the manager found next
            MarkSubscriptionOutOfDate();
        }

        private void FindAndListenToCurrencyManager()
        {
            System.Windows.Forms.CurrencyManager oldCurrencyManager = m_currencyManager;
            System.Windows.Forms.CurrencyManager newCurrencyManager = null;
            try
            {
                // When this throws, the finally block still runs with newCurrencyManager null,
                // detaching the old manager and clearing the cache.
                if (this.bindingContext == null)
                    throw new System.InvalidOperationException(FormsStringRes.sCurrencyManagerHandleHasNoBindingContext);

                if (this.BindingSource != null)
                {
                    // A BindingSource connected to any handle other than RootHandle is rejected
                    // with InvalidOperationException.
                    if (!(this.RootHandle == EcoWinFormHelper.ConnectedHandle(this.BindingSource)))
                        throw new System.InvalidOperationException(
                                     FormsStringRes.sDataSourceRootHandleIncompatible
                                     );
                    newCurrencyManager = this.bindingContext.BindingContext[this.BindingSource] as System.Windows.Forms.CurrencyManager;
                }
                else if (this.RootHandle != null && this.bindingContext.BindingContext != null)
                    newCurrencyManager = this.bindingContext.BindingContext[
                        // bound provider could turn out to be a handle
                        // or something inside relater or wrapper handle
                        this.RootHandle
                        ] as System.Windows.Forms.CurrencyManager;
            }
            finally
            {
                // Runs on success and on exceptions; listeners move only when the manager differs,
                // so a repeated lookup that returns the same manager never attaches handlers
                // twice.
                if (oldCurrencyManager != newCurrencyManager)
                {
                    System.EventHandler positionChanged = new System.EventHandler(this.PositionChanged);
                    System.Windows.Forms.ItemChangedEventHandler itemChanged = new System.Windows.Forms.ItemChangedEventHandler(this.ItemChanged);

                    if (oldCurrencyManager != null)
                    {
                        oldCurrencyManager.PositionChanged -= positionChanged;
                        oldCurrencyManager.ItemChanged -= itemChanged;
                    }
                    if (newCurrencyManager != null)
                    {
                        newCurrencyManager.PositionChanged += positionChanged;
                        newCurrencyManager.ItemChanged += itemChanged;
                    }
                    
                    m_currencyManager = newCurrencyManager;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.CurrencyManager CurrencyManager
        {
            get 
            {
                // If the lookup finds nothing, the field stays null and every later read tries
                // again; the lookup can also throw InvalidOperationException.
                if (m_currencyManager == null)
                    FindAndListenToCurrencyManager();
                return m_currencyManager;
            }
        }

        /// <summary>
        /// Moving to another row changes which element is current.
        /// </summary>
        private void PositionChanged(object sender, EventArgs e)
        {
            MarkSubscriptionOutOfDate();
        }

        /// <summary>
        /// A changed or reset item can change the current element too.
        /// </summary>
        private void ItemChanged(object sender, System.Windows.Forms.ItemChangedEventArgs e)
        {
            MarkSubscriptionOutOfDate();
        }

        public CurrencyManagerHandle()
            : base()
        {
        }

		
		protected override void Dispose(bool disposing)
		{
		try
		{
			// Detaches the listeners so the manager holds no delegate to this handle after
			// disposal.
			if (m_currencyManager != null)
			{
				
					m_currencyManager.PositionChanged -= new System.EventHandler(this.PositionChanged);
					m_currencyManager.ItemChanged -= new System.Windows.Forms.ItemChangedEventHandler(this.ItemChanged);
					m_currencyManager = null;
				
			}
			} finally
			{
				// In finally so base disposal happens even if detaching throws.
				base.Dispose(disposing);
			}
		}

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int Position
        {
            get
            {
                // In design mode the lookup is skipped and -1 (no current row) is reported;
                // outside design mode the CurrencyManager read can throw if BindingContext is
                // unset.
                if (!DesignMode && this.CurrencyManager != null)
                    return this.CurrencyManager.Position;
                return -1;
            }
            set
            {
                // The manager raises PositionChanged for the new position, which marks this handle
                // out of date.
                if (!this.DesignMode && this.CurrencyManager != null)
                    this.CurrencyManager.Position = value;
            }
        }

        /// <summary>
        /// Does nothing when not EffectiveEnabled, leaving InternalElement as it was.
        /// </summary>
        protected override void DeriveAndSubscribe(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
        {
            if (this.EffectiveEnabled)
            {
                IElement realRoot = this.EffectiveRootValue();
                // The root value goes to the OCL service with an empty expression and both
                // subscribers; this is skipped if no service is found.
                Eco.Services.IOclService oclService = (Eco.Services.IOclService)this.GetEcoService(typeof(Eco.Services.IOclService));
                if (oclService != null)
                    oclService.EvaluateAndSubscribe(
                                      realRoot, // IElement context, 
                                      this.EffectiveVariables(), // IExternalVariableList variables, 
                                      String.Empty, // string expression, 
                                      valueChangeSubscriber, //ISubscriber subscriber,
                                      resubscribeSubscriber  //resubscribeSubscriber
                                  );

                // The element comes from the manager's current row, not from the OCL evaluation;
                // no manager means no element.
                if (this.CurrencyManager != null)
                    this.InternalElement = CurrencyManagerHandle.GetCurrentAsElement(this.CurrencyManager);
                else
                    this.InternalElement = null;
            }
        }
    }
}
