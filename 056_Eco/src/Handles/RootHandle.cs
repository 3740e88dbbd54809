/*
 * Base for handles that take their services from an EcoSpace rather than from another handle.
 * Lookups go through GetInternalServiceProvider. That is the assigned EcoSpace when set; otherwise
 * it is the static services returned by a public static GetTypeSystemService on the type named by
 * EcoSpaceTypeName. Type-system lookups use this path even while disabled, whereas GetEcoService
 * and RegisterEcoService require EffectiveEnabled. Changing EcoSpace, EcoSpaceType,
 * EcoSpaceTypeName or StaticValueTypeName raises StaticContextChanged.
 */
namespace Eco.Handles
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Reflection;

	using Eco.ObjectRepresentation;
	using Eco.Subscription;
	using Eco.Support;
	using Eco.UmlRt;
	using Eco.Services;
	using Eco.Globalization;

	/// <summary>
	///  This class is the "direct" base class for ReferenceHandle and DynamicRootHandle.
	/// </summary>
	[Designer("Eco.Handles.Design.RootHandleDesigner, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(IDesigner))]
	public abstract class RootHandle: ElementHandle, IHasTypeSystem {
		private EcoSpace m_EcoSpace;

		[Eco.Globalization.LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryTypes")]
		[Eco.Globalization.LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyStaticValueTypeName")]
		[Editor("Eco.Handles.Design.AnyTypeNameSelectorEditor, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "UITypeEditor")]
		[DefaultValue("")]
		public string StaticValueTypeName {
			get {
				return m_StaticValueTypeName;
			}
			set {
				// Null is stored as empty, so it matches DefaultValue("") and the IsNullOrEmpty
				// checks. Only a real change notifies.
				if(value == null)
					value = string.Empty;
				if(value != m_StaticValueTypeName) {
					m_StaticValueTypeName = value;
					StaticContextChanged();
				}
			}
		}

		private Type m_EcoSpaceType;
		private string m_StaticValueTypeName = string.Empty;
		private string m_EcoSpaceTypeName = string.Empty;

		protected RootHandle()
			: base()
		{}

		/// <summary>
		/// Makes a given subscriber (method) subscribe to the active state changes of this
		/// handle.
		/// </summary>
		protected override void SubscribeToDownstreamActive(ISubscriber subscriber) {
			// Without an EcoSpace nothing is subscribed. Otherwise the subscription goes through
			// the EcoSpace's async support service.
			if(this.EcoSpace != null) {
				this.EcoSpace.GetEcoService<IAsyncSupportService>().PerformTaskNowIfInAsyncThread(
					() => {
						this.EcoSpace.SubscribeToActive(subscriber);
					}
				);
			}
		}

		protected sealed override IEcoTypeSystem GetTypeSystem() {
			// Uses InternalGetEcoService rather than GetEcoService, so type information is
			// available while the handle is disabled or has only a resolvable EcoSpaceType.
			ITypeSystemService tss = (ITypeSystemService)InternalGetEcoService(typeof(ITypeSystemService));
			if(tss == null)
				return null;
			return tss.TypeSystem;
		}

		protected sealed override IOclTypeService GetOclTypeService() {
			return (IOclTypeService) InternalGetEcoService(typeof(IOclTypeService));
		}

		protected sealed override IOclPsTypeService GetOclPsTypeService() {
			return (IOclPsTypeService) InternalGetEcoService(typeof(IOclPsTypeService));
		}

		/// <inheritdoc />
		protected sealed override IActionLanguageTypeService GetActionLanguageTypeService() {
			return (IActionLanguageTypeService) InternalGetEcoService(typeof(IActionLanguageTypeService));
		}

		public sealed override bool UsesVariables(IOclVariables variables) {
			return Variables == variables;
		}

		private void EcoSpaceChanged()
		{
			CheckType();
			StaticContextChanged();
		}

		/// <summary>
		///  Collection set by owner to specify which client the instances of this handle
		///  should be collected from.
		///  If null, the handle will be inactive.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EcoSpace EcoSpace {
			get {
				return m_EcoSpace;
			}
			set {
				// After storing, the active subscription is updated. EffectiveEnabledChanged is
				// raised only when switching between null and non-null while Enabled.
				// EcoSpaceChanged then rechecks the type and raises StaticContextChanged.
				if(this.EcoSpace == value)
					return;
				EcoSpace old = this.EcoSpace;
				m_EcoSpace = value;
				UpdateActiveSubscription();
				if((old == null || value == null) && this.Enabled)
					EffectiveEnabledChanged();
				EcoSpaceChanged();
			}
		}

		IEcoTypeSystem IHasTypeSystem.TypeSystem {
			get {
				return this.GetTypeSystem();
			}
		}

		bool IHasTypeSystem.IsHookedUp {
			get {
				// Counts as hooked up whenever EcoSpaceType resolves, even without an EcoSpace.
				return this.EcoSpaceType != null;
			}
		}

		protected sealed override IClassifier GetStaticUmlType() {
			// Returns null when disposed, when there is no type system, or when the name is empty.
			// Example: for an unknown "Foo?", it looks up "Foo". If that is found, it calls
			// PossibleAllowNull and returns "Nullable<Foo>" when known, else Foo. Any other
			// unknown name throws.
			if(IsDisposed)
				return null;
			if(GetTypeSystem() != null && !string.IsNullOrEmpty(StaticValueTypeName)) {
				IClassifier result = GetTypeSystem().GetClassifierByName(StaticValueTypeName);
				if(result == null) {
					if(StaticValueTypeName[StaticValueTypeName.Length - 1] == '?') {
						string typeNameMinusNull = StaticValueTypeName.Substring(0, StaticValueTypeName.Length - 1);
						result = GetTypeSystem().GetClassifierByName(typeNameMinusNull);
						if(result != null) {
							PossibleAllowNull();
							IClassifier nullableResult = GetTypeSystem().GetClassifierByName("Nullable<" + result.Name + ">");
							if(nullableResult != null)
								return nullableResult;
							return result;
						}
					}
					throw new InvalidOperationException(HandlesStringRes.UnknownTypeName(StaticValueTypeName));
				}
				return result;
			}
			return null;
		}

		protected sealed override object GetEcoService(Type serviceType) {
			// Disabled handles return null or default instead of looking up services.
			if(this.EffectiveEnabled)
				return InternalGetEcoService(serviceType);
			return null;
		}

		protected sealed override T GetEcoService<T>(object key) {
			if(this.EffectiveEnabled)
				return this.InternalGetEcoService<T>(key);
			return default(T);
		}

		public override void RegisterEcoService<T>(T service) {
			if(!this.EffectiveEnabled)
				throw new InvalidOperationException(HandlesStringRes.HandleNotEnabled);
			this.GetInternalServiceProvider().RegisterEcoService<T>(service);
		}

		public override void RegisterEcoService<T>(object key, T service) {
			if(!this.EffectiveEnabled)
				throw new InvalidOperationException(HandlesStringRes.HandleNotEnabled);
			this.GetInternalServiceProvider().RegisterEcoService<T>(key, service);
		}

		private IEcoServiceProvider GetInternalServiceProvider() {
			// Example: with no EcoSpace and a resolvable EcoSpaceType, it invokes that type's
			// static GetTypeSystemService. It throws EcoException when the method is missing or
			// does not return an ITypeSystemService. It returns null when disposed or when the
			// type does not resolve.
			if(this.EcoSpace != null)
				return EcoSpace;
			if(IsDisposed)
				return null;
			Type typeSystemProviderType = EcoSpaceType;
			if(typeSystemProviderType == null)
				return null;
			MethodInfo getter = typeSystemProviderType.GetMethod("GetTypeSystemService",
				BindingFlags.Public | BindingFlags.Static);
			if(getter == null)
				throw new Eco.Exceptions.EcoException(HandlesStringRes.sGetTypeSystemServiceMissing(typeSystemProviderType.ToString()));
			ITypeSystemService typeSystemService = getter.Invoke(null, null) as ITypeSystemService;
			if(typeSystemService == null)
				throw new Eco.Exceptions.EcoException(HandlesStringRes.sNotATypeSystemProvider(typeSystemProviderType.ToString()));
			return typeSystemService.StaticEcoServices;
		}

		private object InternalGetEcoService(Type serviceType) {
			IEcoServiceProvider sp = GetInternalServiceProvider();
			if(sp != null)
				return sp.GetEcoService(serviceType);
			return null;
		}

		private T InternalGetEcoService<T>(object key) where T: class {
			IEcoServiceProvider sp = GetInternalServiceProvider();
			if(sp != null)
				return sp.GetEcoService<T>(key);
			return null;
		}

		public override bool EffectiveEnabled {
			get {
				return Enabled && this.EcoSpace != null && this.EcoSpace.Active;
			}
		}

		protected override void EffectiveEnabledChanged()
		{
			base.EffectiveEnabledChanged();
			ElementChanged();
		}

		protected override void Dispose(bool disposing)
		{
			try {
				if (disposing)
				{
					// IsDisposed is set before EcoSpace is cleared, so lookups triggered by the
					// resulting notifications stop resolving. The base dispose runs in finally.
					IsDisposed = true;
					this.EcoSpace = null;
				}
			}
			finally {
				base.Dispose(disposing);
			}
		}

		/// <summary>
		///  Type of collection that should be used to find instances of the handle.
		///  The collection must fulfil the EcoSpace demands.
		///  If null, the handle will be inactive.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Type EcoSpaceType {
			get
			{
				// The cached type is used only while its ToString equals EcoSpaceTypeName. In
				// design mode nothing is cached, so every read resolves again.
				if(m_EcoSpaceType != null && m_EcoSpaceType.ToString() == EcoSpaceTypeName)
					return m_EcoSpaceType;
				m_EcoSpaceType = null;
				Type result = TypeSupport.ResolveType(EcoSpaceTypeName, Site, typeof(EcoSpace));
				if(!DesignMode)
					m_EcoSpaceType = result;
				return result;
			}
			set
			{
				if(value != m_EcoSpaceType) {
					if(!DesignMode)
						m_EcoSpaceType = value;
					// The name is kept as value.ToString(), which is the string the getter
					// compares against.
					if(value == null)
						m_EcoSpaceTypeName = string.Empty;
					else
						m_EcoSpaceTypeName = value.ToString();
					StaticContextChanged();
				}
			}
		}

		[Eco.Globalization.LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryTypes")]
		[Eco.Globalization.LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyEcoSpaceTypeName")]
		[TypeConverter("Eco.Handles.Design.EcoSpaceTypeNameTypeConverter, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
		[DefaultValue("")]
		public string EcoSpaceTypeName
		{
			get
			{
				return m_EcoSpaceTypeName;
			}
			set
			{
				if (EcoSpaceTypeName != value)
				{
					m_EcoSpaceTypeName = value;
					// Clearing the cache forces the next EcoSpaceType read to resolve the new
					// name.
					m_EcoSpaceType = null;
					StaticContextChanged();
				}
			}
		}

		public void RefreshTypeInfo()
		{
			StaticContextChanged();
		}

		protected void EnsureConfigured() {
			// The checks run in order: type name set, name resolves, static type name set, UML
			// type found, EcoSpace set. GetStaticUmlType may itself throw for an unknown name.
			if(String.IsNullOrEmpty(EcoSpaceTypeName))
				throw new InvalidOperationException(HandlesStringRes.sHandleHasNoEcoSpaceTypeName);
			if(EcoSpaceType == null)
				throw new InvalidOperationException(HandlesStringRes.sUnableToResolveEcoSpaceTypeName(EcoSpaceTypeName));
			if(String.IsNullOrEmpty(StaticValueTypeName))
				throw new InvalidOperationException(HandlesStringRes.sHandleHasNoStaticValueTypeName);
			if(GetStaticUmlType() == null)
				throw new InvalidOperationException(HandlesStringRes.UnknownTypeName(this.StaticValueTypeName));
			if(this.EcoSpace == null)
				throw new InvalidOperationException(HandlesStringRes.sHandleHasNoEcoSpace);
		}

		/// <summary>
		/// Called by GetStaticUmlType when stripping a trailing '?' found a type. It does nothing
		/// here.
		/// </summary>
		protected virtual void PossibleAllowNull() {
		}
	}
}
