/*
 * Extension methods that resolve an EcoSpace service from whatever the caller holds. Every typed
 * getter ends in GetEcoService<T>(IEcoServiceProvider), which rejects a null provider. The
 * IElement, IObject and IEcoObject overloads first get a provider through a private
 * ServiceProviderOf, which throws on a null argument. Only the two SafeGetServiceProvider methods
 * accept null input. An IEcoObject reaches its provider through its AsIObject representation, so
 * that representation must exist before any service can be found for it.
 */
using System;
using Eco.ObjectRepresentation;

namespace Eco.Services
{
	/// <summary>
	/// Typed shortcuts for looking up the services of an EcoSpace. Each GetXxxService returns
	/// GetEcoService&lt;IXxxService&gt;() of the service provider, or null when the service is not
	/// registered. The provider can be given directly, or through an element, an object or a
	/// model object, whose ServiceProvider is then used.
	/// </summary>
	public static class EcoServiceHelper
	{
		#region Service provider lookup

		/// <summary>
		/// Returns the service provider of the element, or null when there is no element or the
		/// element belongs to no service provider.
		/// </summary>
		public static IEcoServiceProvider SafeGetServiceProvider(this IElement element)
		{
			// A null element gives null instead of an exception, unlike the private
			// ServiceProviderOf overloads that the service getters use.
			if (element == null)
				return null;
			return element.ServiceProvider;
		}

		/// <summary>
		/// Null-tolerant counterpart of the element overload: a null provider gives null.
		/// </summary>
		public static IEcoServiceProvider SafeGetServiceProvider(this IEcoServiceProvider serviceProvider)
		{
			// Returns its argument unchanged, so a null provider stays null; callers can write
			// SafeGetServiceProvider() on a provider or on an element alike.
			return serviceProvider;
		}

		/// <summary>
		/// Used by every IElement getter; a null element throws ArgumentNullException here, so
		/// those overloads do not return null for a missing element.
		/// </summary>
		private static IEcoServiceProvider ServiceProviderOf(IElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			// An element whose ServiceProvider is null still fails, later, in GetEcoService, with
			// an ArgumentNullException naming serviceProvider rather than element.
			return element.ServiceProvider;
		}

		/// <summary>
		/// Same contract as the element overload, for IObject receivers.
		/// </summary>
		private static IEcoServiceProvider ServiceProviderOf(IObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");
			return obj.ServiceProvider;
		}

		private static IEcoServiceProvider ServiceProviderOf(IEcoObject ecoObject)
		{
			if (ecoObject == null)
				throw new ArgumentNullException("ecoObject");
			// The two checks give distinct exceptions: ArgumentNullException for a null argument,
			// and ArgumentException when AsIObject yields null.
			IObject obj = ecoObject.AsIObject();
			if (obj == null)
				throw new ArgumentException("The object has no IObject representation", "ecoObject");
			return obj.ServiceProvider;
		}

		#endregion

		#region GetEcoService

		/// <summary>
		/// Returns the service registered for T, or null.
		/// </summary>
		public static T GetEcoService<T>(this IEcoServiceProvider serviceProvider) where T : class
		{
			// The null result covers only an unregistered service; a null provider is an error
			// here, so every typed getter throws, rather than returning null, when no provider can
			// be reached.
			if (serviceProvider == null)
				throw new ArgumentNullException("serviceProvider");
			return serviceProvider.GetEcoService<T>();
		}

		public static T GetEcoService<T>(this IObject obj) where T : class
		{
			// The provider is resolved first, so when the object itself is null the
			// ArgumentNullException names obj.
			return GetEcoService<T>(ServiceProviderOf(obj));
		}

		public static T GetEcoService<T>(this IEcoObject ecoObject) where T : class
		{
			return GetEcoService<T>(ServiceProviderOf(ecoObject));
		}

		#endregion

		#region OCL and action language

		public static IOclService GetOclService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IOclService>(serviceProvider);
		}

		public static IOclService GetOclService(this IElement element)
		{
			// A null element throws in ServiceProviderOf; an element with no provider throws in
			// GetEcoService.
			return GetOclService(ServiceProviderOf(element));
		}

		public static IOclService GetOclService(this IObject obj)
		{
			return GetOclService(ServiceProviderOf(obj));
		}

		/// <summary>
		/// Alias of GetOclService, with the same null rules.
		/// </summary>
		public static IOclService OclService(this IEcoServiceProvider serviceProvider)
		{
			return GetOclService(serviceProvider);
		}

		public static IOclService OclService(this IEcoObject ecoObject)
		{
			// Goes through the generic IEcoObject overload, so the AsIObject check in
			// ServiceProviderOf runs before the lookup.
			return GetEcoService<IOclService>(ecoObject);
		}

		public static IOclTypeService GetOclTypeService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IOclTypeService>(serviceProvider);
		}

		public static IOclPsService GetOclPsService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IOclPsService>(serviceProvider);
		}

		public static IOclPsTypeService GetOclPsTypeService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IOclPsTypeService>(serviceProvider);
		}

		public static IActionLanguageService GetActionLanguageService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IActionLanguageService>(serviceProvider);
		}

		public static IActionLanguageService GetActionLanguageService(this IObject obj)
		{
			return GetActionLanguageService(ServiceProviderOf(obj));
		}

		public static IActionLanguageService GetActionLanguageService(this IEcoObject ecoObject)
		{
			return GetActionLanguageService(ServiceProviderOf(ecoObject));
		}

		public static IActionLanguageTypeService GetActionLanguageTypeService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IActionLanguageTypeService>(serviceProvider);
		}

		#endregion

		#region Object space

		public static IEcoSpaceService GetEcoSpaceService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IEcoSpaceService>(serviceProvider);
		}

		/// <summary>
		/// Example: for an IEcoObject whose AsIObject returns null, this throws ArgumentException
		/// before any service lookup happens.
		/// </summary>
		public static IEcoSpaceService GetEcoSpaceService(this IEcoObject ecoObject)
		{
			return GetEcoSpaceService(ServiceProviderOf(ecoObject));
		}

		public static ITypeSystemService GetTypeSystemService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<ITypeSystemService>(serviceProvider);
		}

		public static ITypeSystemService GetTypeSystemService(this IElement element)
		{
			return GetTypeSystemService(ServiceProviderOf(element));
		}

		public static IAsyncSupportService GetAsyncSupportService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IAsyncSupportService>(serviceProvider);
		}

		public static IAsyncSupportService GetAsyncSupportService(this IElement element)
		{
			// The element, object and provider overloads reach the same lookup, so an element and
			// its own ServiceProvider give the same result.
			return GetAsyncSupportService(ServiceProviderOf(element));
		}

		public static IAsyncSupportService GetAsyncSupportService(this IObject obj)
		{
			return GetAsyncSupportService(ServiceProviderOf(obj));
		}

		public static IVariableFactoryService GetVariableFactoryService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IVariableFactoryService>(serviceProvider);
		}

		public static IObjectFactoryService GetObjectFactoryService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IObjectFactoryService>(serviceProvider);
		}

		public static IObjectFactoryService GetObjectFactoryService(this IElement element)
		{
			return GetObjectFactoryService(ServiceProviderOf(element));
		}

		public static IObjectFactoryService GetObjectFactoryService(this IObject obj)
		{
			return GetObjectFactoryService(ServiceProviderOf(obj));
		}

		public static IExtentService GetExtentService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IExtentService>(serviceProvider);
		}

		public static IExtentService GetExtentService(this IEcoObject ecoObject)
		{
			return GetExtentService(ServiceProviderOf(ecoObject));
		}

		public static IExternalIdService GetExternalIdService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IExternalIdService>(serviceProvider);
		}

		public static IExternalIdService GetExternalIdService(this IEcoObject ecoObject)
		{
			return GetExternalIdService(ServiceProviderOf(ecoObject));
		}

		public static IStateService GetStateService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IStateService>(serviceProvider);
		}

		public static IStateService GetStateService(this IObject obj)
		{
			return GetStateService(ServiceProviderOf(obj));
		}

		public static IUndoService GetUndoService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IUndoService>(serviceProvider);
		}

		public static IVersionService GetVersionService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IVersionService>(serviceProvider);
		}

		public static IVersionService GetVersionService(this IObject obj)
		{
			// Same chain as the other IObject overloads: ServiceProviderOf(obj), then
			// GetVersionService on the provider.
			return GetVersionService(ServiceProviderOf(obj));
		}

		#endregion

		#region Persistence and dirty state

		public static IPersistenceService GetPersistenceService(this IEcoServiceProvider serviceProvider)
		{
			// All four persistence overloads end in this same GetEcoService<IPersistenceService>
			// call; they differ only in how the provider is reached and which argument name a null
			// reports.
			return GetEcoService<IPersistenceService>(serviceProvider);
		}

		public static IPersistenceService GetPersistenceService(this IElement element)
		{
			return GetPersistenceService(ServiceProviderOf(element));
		}

		public static IPersistenceService GetPersistenceService(this IObject obj)
		{
			return GetPersistenceService(ServiceProviderOf(obj));
		}

		public static IPersistenceService GetPersistenceService(this IEcoObject ecoObject)
		{
			return GetPersistenceService(ServiceProviderOf(ecoObject));
		}

		public static IDirtyListService GetDirtyListService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IDirtyListService>(serviceProvider);
		}

		public static IDirtyListService GetDirtyListService(this IElement element)
		{
			return GetDirtyListService(ServiceProviderOf(element));
		}

		/// <summary>
		/// Only a provider overload exists here; from an element, pass its ServiceProvider or the
		/// result of SafeGetServiceProvider.
		/// </summary>
		public static IDirtyListForContextService GetDirtyListForContextService(this IEcoServiceProvider serviceProvider)
		{
			return GetEcoService<IDirtyListForContextService>(serviceProvider);
		}

		#endregion
	}
}
