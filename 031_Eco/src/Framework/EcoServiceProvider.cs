using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.Framework
{
	/// <summary>
	/// The registry of the services of an EcoSpace, by service type and optionally by a key.
	/// Registered services that are EcoSpaceParts follow the space: ActivateEcoSpaceParts activates
	/// the inactive ones, DeactivateEcoSpaceParts deactivates those it activated, and a part
	/// registered while the space is active is activated at once.
	/// </summary>
	public class EcoServiceProvider : IEcoServiceProvider
	{
		private readonly Dictionary<Type, object> m_Services = new Dictionary<Type, object>();
		private readonly Dictionary<KeyValuePair<Type, object>, object> m_KeyedServices = new Dictionary<KeyValuePair<Type, object>, object>();
		private readonly List<EcoSpacePart> m_ContainerParts = new List<EcoSpacePart>();
		private bool m_PartsActive;

		public object GetEcoService(Type serviceType)
		{
			if (serviceType == null)
				throw new ArgumentNullException("serviceType");
			lock (m_Services)
			{
				object result;
				m_Services.TryGetValue(serviceType, out result);
				return result;
			}
		}

		public T GetEcoService<T>() where T : class
		{
			return GetEcoService(typeof(T)) as T;
		}

		/// <summary>
		/// The service registered for the type under the key; null when there is none.
		/// </summary>
		public T GetEcoService<T>(object key) where T : class
		{
			if (key == null)
				return GetEcoService<T>();
			lock (m_Services)
			{
				object result;
				m_KeyedServices.TryGetValue(new KeyValuePair<Type, object>(typeof(T), key), out result);
				return result as T;
			}
		}

		/// <summary>
		/// Registers the service for the type, replacing the one registered before; null removes
		/// the registration.
		/// </summary>
		public void RegisterEcoService(Type serviceType, object service)
		{
			RegisterService(serviceType, service);
		}

		private void RegisterService(Type serviceType, object service)
		{
			if (serviceType == null)
				throw new ArgumentNullException("serviceType");
			if (service != null && !serviceType.IsInstanceOfType(service))
				throw new ArgumentException(service.GetType().FullName + " does not implement " + serviceType.FullName, "service");
			lock (m_Services)
			{
				if (service == null)
					m_Services.Remove(serviceType);
				else
					m_Services[serviceType] = service;
			}
			ActivateIfRunning(service);
		}

		public void RegisterEcoService<T>(T service) where T : class
		{
			RegisterService(typeof(T), service);
		}

		/// <summary>
		/// Registers the service for the type under the key; a null key registers it without key.
		/// </summary>
		public void RegisterEcoService<T>(object key, T service) where T : class
		{
			if (key == null)
			{
				RegisterEcoService<T>(service);
				return;
			}
			KeyValuePair<Type, object> entry = new KeyValuePair<Type, object>(typeof(T), key);
			lock (m_Services)
			{
				if (service == null)
					m_KeyedServices.Remove(entry);
				else
					m_KeyedServices[entry] = service;
			}
			ActivateIfRunning(service);
		}

		private void ActivateIfRunning(object service)
		{
			EcoSpacePart part = service as EcoSpacePart;
			if (m_PartsActive && part != null)
				ActivateByContainer(part);
		}

		private void ActivateByContainer(EcoSpacePart part)
		{
			if (part.State != EcoSpacePartState.Inactive)
				return;
			part.ActivateByContainer();
			lock (m_ContainerParts)
				if (!m_ContainerParts.Contains(part))
					m_ContainerParts.Add(part);
		}

		private List<EcoSpacePart> RegisteredParts()
		{
			List<EcoSpacePart> result = new List<EcoSpacePart>();
			lock (m_Services)
			{
				foreach (object service in m_Services.Values)
					AddPart(result, service as EcoSpacePart);
				foreach (object service in m_KeyedServices.Values)
					AddPart(result, service as EcoSpacePart);
			}
			return result;
		}

		private static void AddPart(List<EcoSpacePart> parts, EcoSpacePart part)
		{
			if (part != null && !parts.Contains(part))
				parts.Add(part);
		}

		/// <summary>
		/// Activates the registered parts that are not active yet (the parts the EcoSpace activates
		/// itself are already active when this is called).
		/// </summary>
		public void ActivateEcoSpaceParts()
		{
			m_PartsActive = true;
			foreach (EcoSpacePart part in RegisteredParts())
				ActivateByContainer(part);
		}

		/// <summary>
		/// Deactivates the registered parts that this provider activated.
		/// </summary>
		public void DeactivateEcoSpaceParts()
		{
			m_PartsActive = false;
			List<EcoSpacePart> parts = RegisteredParts();
			foreach (EcoSpacePart part in parts)
				if (part.State == EcoSpacePartState.ActivatedByContainer)
					part.PreDeactivate();
			foreach (EcoSpacePart part in parts)
				if (part.State == EcoSpacePartState.ActivatedByContainer)
					part.Deactivate();
		}

		/// <summary>
		/// Frees the registered parts this provider has activated (the EcoSpace frees the parts it
		/// activates itself) and forgets all services.
		/// </summary>
		public void CleanForFreeEcoSpaceParts()
		{
			List<EcoSpacePart> parts;
			lock (m_ContainerParts)
			{
				parts = new List<EcoSpacePart>(m_ContainerParts);
				m_ContainerParts.Clear();
			}
			lock (m_Services)
			{
				m_Services.Clear();
				m_KeyedServices.Clear();
			}
			foreach (EcoSpacePart part in parts)
				part.CleanForFree();
		}
	}
}
