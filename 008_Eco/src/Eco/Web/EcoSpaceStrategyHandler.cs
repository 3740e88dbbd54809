/*
 * Decides where an EcoSpace comes from for a request and where it goes afterwards: the ASP.NET
 * session, a shared pool, or a new instance. GetEcoSpace reads the session entry under the
 * configured key, or creates a space, taking one from the pool when pooling is on. ReturnEcoSpace
 * either keeps the space in session or releases it, depending on the SessionStateMode and on
 * whether it has dirty objects or transient instances. A released space goes back to the pool only
 * when it is active and clean; otherwise it is deactivated. The session-free pair of methods never
 * touches session state.
 */
using System;
using Eco.Handles;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Web
{
	public class EcoSpaceStrategyHandler
	{
		/// <summary>
		/// Never ignores the session. Always keeps every returned space in it. IfDirty keeps a
		/// space only when it has dirty objects. HasUnsavedState also keeps it when a
		/// non-persistent class has instances.
		/// </summary>
		public enum SessionStateMode
		{
			IfDirty,
			HasUnsavedState,
			Always,
			Never
		}

		private readonly SessionStateMode m_SessionStateMode;
		private readonly Type m_EcoSpaceType;
		private readonly string m_SessionStateKey;
		private readonly bool m_UsePool;

		public EcoSpaceStrategyHandler(SessionStateMode sessionStateMode, Type ecoSpaceType)
		{
			if (ecoSpaceType == null) throw new ArgumentNullException("ecoSpaceType");
			m_SessionStateMode = sessionStateMode;
			m_EcoSpaceType = ecoSpaceType;
			// The session key defaults to the space type's full name, and pooling is on.
			m_SessionStateKey = ecoSpaceType.FullName;
			m_UsePool = true;
		}

		public EcoSpaceStrategyHandler(SessionStateMode sessionStateMode, Type ecoSpaceType, string sessionStateKey,
			bool usePool)
		{
			if (ecoSpaceType == null) throw new ArgumentNullException("ecoSpaceType");
			m_SessionStateMode = sessionStateMode;
			m_EcoSpaceType = ecoSpaceType;
			m_SessionStateKey = sessionStateKey;
			m_UsePool = usePool;
		}

		private EcoSpace GetSessionStateEcoSpace()
		{
			var ess = System.Web.HttpContext.Current.Session[m_SessionStateKey] as EcoSpaceSerializer;
			if (ess == null) return null;
			// A serializer that holds a null space yields null, the same as having no entry.
			if (ess.EcoSpace != null && !m_EcoSpaceType.IsInstanceOfType(ess.EcoSpace))
				throw new InvalidOperationException(WebStringRes.sSessionStateContainsValueOfWrongType);
			return ess.EcoSpace;
		}

		private void EnsureEcoSpaceInSessionState(EcoSpace ecoSpace)
		{
			var ecoSpace2 = GetSessionStateEcoSpace();
			if (ecoSpace2 == null)
			{
				var ess = new EcoSpaceSerializer();
				ess.EcoSpace = ecoSpace;
				System.Web.HttpContext.Current.Session[m_SessionStateKey] = ess;
			}
			else if (ecoSpace2 != ecoSpace)
				throw new InvalidOperationException(WebStringRes.sSessionStateContainsDifferentEcoSpace);
		}

		private void DoneWithEcoSpace(EcoSpace ecoSpace)
		{
			// Only an active, clean space is reused; a space with pending changes is deactivated
			// rather than handed to another request.
			if (IsPooled && ecoSpace.Active && !IsDirty(ecoSpace))
				PoolHandler.GetPool().ReturnEcoSpace(ecoSpace);
			else
				ecoSpace.Active = false;
		}

		private void SessionDoneWithEcoSpace(EcoSpace ecoSpace)
		{
			DoneWithEcoSpace(ecoSpace);
			System.Web.HttpContext.Current.Session.Remove(m_SessionStateKey);
		}

		private bool IsPooled
		{
			get { return m_UsePool && PoolHandler.Enabled; }
		}

		private static bool IsDirty(EcoSpace ecoSpace)
		{
		    return ecoSpace.GetEcoService<IDirtyListService>().HasDirtyObjects();
		}

		private static bool HasUnsavedState(EcoSpace ecoSpace)
		{
			var extentService = ecoSpace.GetEcoService<IExtentService>();
			foreach (IClass c in ecoSpace.TypeSystem.AllClasses)
				if (!c.Persistent && extentService.AllInstances(c).Count > 0) return true;
			return false;
		}

		private EcoSpace CreateEcoSpace()
		{
			EcoSpace result = null;
			if (IsPooled) result = PoolHandler.GetPool().GetEcoSpace(m_EcoSpaceType);
			if (result != null)
			{
				var pers = result.GetEcoService<IPersistenceService>();
				// A reused space is refreshed first when its persistence service supports sync.
				if (pers != null && pers.SupportsSync) pers.Refresh(false);
			}
			else
				result = (EcoSpace)Activator.CreateInstance(m_EcoSpaceType);
			result.Active = true;
			return result;
		}

		public void ClearSessionState()
		{
			if (!SessionExists) throw new InvalidOperationException(WebStringRes.sNoSession);
			var ecoSpace = GetSessionStateEcoSpace();
			if (ecoSpace != null) SessionDoneWithEcoSpace(ecoSpace);
		}

		public EcoSpace GetEcoSpace()
		{
			EcoSpace result;
			if (m_SessionStateMode == SessionStateMode.Never)
				result = CreateEcoSpace();
			else
			{
				if (!SessionExists)
					throw new InvalidOperationException(WebStringRes.sNoSession_Redirect("GetSessionFreeEcoSpace"));
				result = GetSessionStateEcoSpace();
				if (result == null)
					result = CreateEcoSpace();
			}
			result.Active = true;
			return result;
		}

		public EcoSpace GetSessionFreeEcoSpace()
		{
			return CreateEcoSpace();
		}

		public void ReturnSessionFreeEcoSpace(EcoSpace ecoSpace)
		{
			DoneWithEcoSpace(ecoSpace);
		}

		private bool SessionExists
		{
			get
			{
				return System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null;
			}
		}

		public void ReturnEcoSpace(EcoSpace ecoSpace)
		{
			if (m_SessionStateMode == SessionStateMode.Never)
				DoneWithEcoSpace(ecoSpace);
			else
			{
				if (!SessionExists)
					throw new InvalidOperationException(WebStringRes.sNoSession_Redirect("ReturnSessionFreeEcoSpace"));
				// Mode Never is handled above, so here a dirty space stays in session whatever the
				// mode; otherwise the space is released and its session key is removed.
				if (m_SessionStateMode == SessionStateMode.Always
					|| IsDirty(ecoSpace)
					|| (m_SessionStateMode == SessionStateMode.HasUnsavedState && HasUnsavedState(ecoSpace))
					)
					EnsureEcoSpaceInSessionState(ecoSpace);
				else
					SessionDoneWithEcoSpace(ecoSpace);
			}
		}
	}
}
