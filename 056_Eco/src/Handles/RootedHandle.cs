namespace Eco.Handles
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;

	using Eco.ObjectRepresentation;
	using Eco.Subscription;
	using Eco.Support;
	using Eco.Support.Deriver;
	using Eco.UmlRt;
	using Eco.Services;
	using Eco.Globalization;

	[Designer("Eco.Handles.Design.RootedHandleDesigner, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(IDesigner))]
	public abstract class RootedHandle: ElementHandle, IRooted
	{
		private AbstractDeriver deriver;

		/// <summary>
		/// Called when the value or the enabled state of the root handle changes
		/// </summary>
		internal void EffectiveRootValueChanged() {
			MarkSubscriptionOutOfDate();
		}

		/// <summary>
		/// The cached variable list is cleared as well, because the root's list may have changed.
		/// </summary>
		internal void RootStaticContextChanged() {
			StaticContextChanged();
			EffectiveRootValueChanged();

			effectiveVariables = null;
		}

		protected override void StaticContextChanged() {
			base.StaticContextChanged();

			effectiveVariables = null;
		}

		/// <summary>
		/// Called when the outdating of the instance subscription is needed.
		/// </summary>
		protected abstract void DeriveAndSubscribe(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber);

		protected Eco.ObjectRepresentation.IElement EffectiveRootValue() {
			if(this.RootHandle != null)
				return this.RootHandle.Element;

			return null;
		}

		/// <summary>
		/// Clears the derived element before telling listeners, so they read fresh state rather
		/// than a value from before the change.
		/// </summary>
		protected override void EffectiveEnabledChanged() {
			MarkSubscriptionOutOfDate();
			ElementChanged();
			base.EffectiveEnabledChanged();
		}

		protected sealed override IOclTypeService GetOclTypeService() {
			return EffectiveRootStaticContext.OclTypeService;
		}

		protected sealed override IOclPsTypeService GetOclPsTypeService() {
			return EffectiveRootStaticContext.OclPsTypeService;
		}

		protected sealed override IActionLanguageTypeService GetActionLanguageTypeService() {
			return EffectiveRootStaticContext.ActionLanguageTypeService;
		}

		/// <summary>
		/// When enabled, lookups go to the root handle, whose non-null state is implied by
		/// EffectiveEnabled.
		/// </summary>
		protected sealed override T GetEcoService<T>(object key) {
			if(this.EffectiveEnabled) {
				IEcoServiceProvider team = RootHandle;
				return team.GetEcoService<T>(key);
			}
			return null;
		}

		protected sealed override object GetEcoService(Type serviceType) {
			if(this.EffectiveEnabled) {
				IEcoServiceProvider team = RootHandle;
				return team.GetEcoService(serviceType);
			}
			return null;
		}

		public override void RegisterEcoService<T>(T service) {
			if(!this.EffectiveEnabled)
				throw new InvalidOperationException(HandlesStringRes.HandleNotEnabled);
			this.RootHandle.RegisterEcoService<T>(service);
		}

		public override void RegisterEcoService<T>(object key, T service) {
			if(!this.EffectiveEnabled)
				throw new InvalidOperationException(HandlesStringRes.HandleNotEnabled);
			this.RootHandle.RegisterEcoService<T>(key, service);
		}

		public sealed override bool UsesVariables(IOclVariables variables) {
			if(Variables == variables)
				return true;
			else if (rootHandle != null)
				return rootHandle.UsesVariables(variables);
			else
				return false;
		}

		/// <summary>
		/// Makes a given subscriber (method) subscribe to the active state changes of this
		/// handle.
		/// </summary>
		protected override void SubscribeToDownstreamActive(ISubscriber subscriber) {
			if(RootHandle != null) {
				RootHandle.SubscribeToEffectiveEnabled(subscriber);
			}
		}

		protected void MarkSubscriptionOutOfDate() {
			deriver.MarkSubscriptionOutOfDate();
			InternalElement = null;
		}

		/// <summary>
		/// When disabled no derivation runs and the element stays null. After deriving, pending
		/// skipped fetch operations move the deriver to deferred invalidation.
		/// </summary>
		protected override void EnsureInternalElement() {
			if(!EffectiveEnabled)
				return ;

			deriver.EnsureCurrent();

			Eco.Framework.IFetchConsolidationService fcs = 
				Eco.Services.EcoServiceHelper.GetEcoService<Eco.Framework.IFetchConsolidationService>(RootHandle);
			if(fcs != null && fcs.OperationSkippingPeek().Count > 0) {
					fcs.DeferInvalidation(this.deriver, false);
					fcs.OperationSkippingReset();
			}
		}

		protected sealed override IEcoTypeSystem GetTypeSystem() {
			return EffectiveRootStaticContext.TypeSystem;
		}

		/// <summary>
		/// Resolves type services through the root but supplies the merged variable list of this
		/// handle.
		/// </summary>
		protected IStaticContext EffectiveRootStaticContext {
			get {
				return variableAdder;
			}
		}

		protected RootedHandle()
			: base() {
			deriver = new RootedHandleDeriver(this);
			variableAdder = new VariableAdder(this);
		}

		/// <summary>
		/// Walks the root chain upward. It ends because the RootHandle setter refuses cycles.
		/// </summary>
		/// <summary>
		/// Sets the named column of a row of this handle's list (a RenderedTuple) to the value; a
		/// read-only column throws only when raiseIfReadOnly is set.
		/// </summary>
		public void SetRenderedElementProperty(object renderedTuple, string columnName, object value, bool raiseIfReadOnly) {
			RenderedTupleProperty cell = ((RenderedTuple)renderedTuple).GetProperty(columnName);
			if (cell.Descriptor.IsReadOnly && !raiseIfReadOnly)
				return;
			cell.SetValue(value);
		}

		public bool IsRootLinkedTo(IElementHandle handle) {
			if(handle == RootHandle)
				return true;
			else if(this.RootHandle is IRooted)
				return (RootHandle as IRooted).IsRootLinkedTo(handle);
			return false;
		}

		/// <summary>
		/// This is the handle on which the values should be derived
		/// </summary>
		private ElementHandle rootHandle;
		/// <summary>
		/// The adapter that is subscribed on the root handles value change
		/// </summary>
		private RootElementChangedAdapter rootChangedAdapter;
		/// <summary>
		/// The adapter that is subscribed on the root handles static context change
		/// </summary>
		private RootStaticContextChangedAdapter rootStaticContextChangedAdapter;
		private VariableAdder variableAdder;

		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryConnections")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyRootHandle")]
		[TypeConverter(typeof(RootHandleConverter))]
		[Browsable(true)]
		[DefaultValue(null)]
		[Editor("Eco.Handles.Design.RootHandleEditor, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "UITypeEditor")]
		public ElementHandle RootHandle {
			get {
				return rootHandle;
			}
			// The order matters: the old adapters are deactivated, new ones are created, the root
			// is switched, and only then are the new adapters subscribed, so the old root can no
			// longer reach this handle.
			set {
				if(RootHandle == value)
					return;

				if(value == this || value is RootedHandle && (value as RootedHandle).IsRootLinkedTo(this)) {
					throw new Eco.Exceptions.EcoException(HandlesStringRes.sCircularReference);
				}

				IElementHandle old = rootHandle;
				if(rootChangedAdapter != null)
					rootChangedAdapter.Deactivate();
				if(rootStaticContextChangedAdapter != null)
					rootStaticContextChangedAdapter.Deactivate();
				rootChangedAdapter = new RootElementChangedAdapter(this);
				rootStaticContextChangedAdapter = new RootStaticContextChangedAdapter(this);
				rootHandle = value;
				UpdateActiveSubscription();
				if(this.RootHandle != null) {
					this.RootHandle.SubscribeToElement(rootChangedAdapter);
					this.RootHandle.SubscribeToStaticContext(rootStaticContextChangedAdapter);
				}
				// Becoming attached or detached can change EffectiveEnabled, so listeners are
				// notified of it.
				if((old == null || value == null) && this.Enabled)
					EffectiveEnabledChanged();
				RootStaticContextChanged();
				
			}
		}

		private IExternalVariableList effectiveVariables;
		
		/// <summary>
		/// The result is cached until the static context changes. The root's variables are included
		/// only when AddRootVariables is set; local variables override them by name.
		/// </summary>
		protected override IExternalVariableList EffectiveVariables() {
			if(effectiveVariables == null) {
				IStaticContext rootContext = this.RootHandle;
				if (addRootVariables && this.RootHandle != null && rootContext.VariableList != null)
					effectiveVariables = rootContext.VariableList;
				if (Variables != null)
					effectiveVariables = MergeVariables(effectiveVariables, Variables.OclVariableCollection);
			}
			return effectiveVariables;
		}

		private bool addRootVariables;

		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryOCL")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyAddRootVariables")]
		[Browsable(true)]
		[DefaultValue(false)]
		public bool AddRootVariables {
			get {
				return addRootVariables;
			}
			set {
				if(AddRootVariables == value)
					return;

				addRootVariables = value;
				StaticContextChanged();
			}
		}

		/// <summary>
		/// Enabled only when the whole root chain is enabled.
		/// </summary>
		public override bool EffectiveEnabled {
			get {
				return Enabled && this.RootHandle != null && this.RootHandle.EffectiveEnabled;
			}
		}

		#region RootElementChangedAdapter
		/// <summary>
		/// This subscriber is added to the root handle. Each time the root handles value
		/// changes the target handle is informed.
		/// </summary>
		private sealed class RootElementChangedAdapter : SubscriberAdapterBase
		{
			public RootElementChangedAdapter(object subscriber)
				: base(subscriber)
			{}

			protected override void DoReceive(
				object sender, EventArgs e, object actualSubscriber) {
				if(actualSubscriber == null)
					throw new ArgumentNullException("actualSubscriber");
				(actualSubscriber as RootedHandle).EffectiveRootValueChanged();
			}
		}
		#endregion

		#region RootStaticContextChangedAdapter
		/// <summary>
		/// This subscriber is added to the root handle. Each time the root handles static
		/// context changes then this handle is informed.
		/// </summary>
		private sealed class RootStaticContextChangedAdapter : SubscriberAdapterBase
		{
			public RootStaticContextChangedAdapter(object subscriber)
				: base(subscriber)
			{}

			protected override void DoReceive(
				object sender, EventArgs e, object actualSubscriber) {
				if(actualSubscriber == null)
					throw new ArgumentNullException("actualSubscriber");
				(actualSubscriber as RootedHandle).RootStaticContextChanged();
			}
		}
		#endregion

		#region RootedHandleDeriver
		private sealed class RootedHandleDeriver: AbstractDeriver {
			private RootedHandle rootedHandle;

			public override bool CanYieldLock {
				get { return true; }
			}
			
			public override string GetDebugInfoOfDeriver {
				get {
					return "RootedHandleDeriver: " + rootedHandle.RefName;
				}
			}

			public override IEcoServiceProvider ServiceProvider {
				get {
					return rootedHandle;
				}
			}
			public RootedHandleDeriver(RootedHandle OwningRootedHandle) : base() {
				rootedHandle = OwningRootedHandle;
			}

			/// <summary>
			/// In a truly async context the change notice is dispatched to the main thread, so
			/// ElementChanged does not run on a worker thread.
			/// </summary>
			protected override void DoNotifyOutOfDate() {
				IAsyncSupportService asy = EcoServiceHelper.GetAsyncSupportService(rootedHandle);
				if(asy != null && asy.CurrentContextIsTrulyAsync) {
					asy.PerformTaskAsync(() => {asy.DispatchTaskToMainThread(() => {rootedHandle.ElementChanged();}); });
				} else
					rootedHandle.ElementChanged();
			}

			/// <summary>
			/// Without subscribe the value is derived but no reevaluate or resubscribe subscriber
			/// is attached.
			/// </summary>
			protected override void DoDeriveAndSubscribe(bool subscribe) {
				if(subscribe)
					rootedHandle.DeriveAndSubscribe(
						ReevaluateSubscriber, ResubscribeSubscriber);
				else
					rootedHandle.DeriveAndSubscribe(null, null);
			}
		}
		#endregion

		#region VariableAdder
		/// <summary>
		/// This class can generate an IStaticContext that contains the static properties of
		/// the handle, but with an OclVariableCollection merged with the
		/// OclVariableCollection of the root.
		/// Since this class implements IStaticContext, it can be passed as a parameter to
		/// OclEngine in stead of the RootHandle, since it will provide all the same functionality
		/// as the RootHandle, but it will also use all the variables that were also available
		/// in the context of the handle.
		/// </summary>
		private sealed class VariableAdder: IStaticContext {
			private RootedHandle owner;

			private IStaticContext RootContext {
				get {
					return owner.RootHandle;
				}
			}
			public VariableAdder(RootedHandle owner) {
				this.owner = owner;
			}

			#region IStaticContext Members

			IEcoTypeSystem IStaticContext.TypeSystem {
				get {
					if(RootContext != null)
						return RootContext.TypeSystem;

					return null;
				}
			}

			IOclTypeService IStaticContext.OclTypeService {
				get {
					if(RootContext != null)
						return RootContext.OclTypeService;

					return null;
				}
			}

			IOclPsTypeService IStaticContext.OclPsTypeService {
				get {
					if(RootContext != null)
						return RootContext.OclPsTypeService;

					return null;
				}
			}

			IActionLanguageTypeService IStaticContext.ActionLanguageTypeService {
				get {
					if(RootContext != null)
						return RootContext.ActionLanguageTypeService;

					return null;
				}
			}

			IExternalVariableList IStaticContext.VariableList {
				get {
					return owner.EffectiveVariables();
				}
			}

			IClassifier IStaticContext.StaticUmlType {
				get {
					if(RootContext != null)
						return RootContext.StaticUmlType;

					return null;
				}
			}

			#endregion
		}
		#endregion
	}
}
