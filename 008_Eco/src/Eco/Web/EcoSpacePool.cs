using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Handles;

namespace Eco.Web
{
	/// <summary>
	/// Keeps one stack of EcoSpaces per EcoSpace type, guarded by locking m_Hashtable. An installed
	/// override replaces every get and return.
	/// </summary>
	public class EcoSpacePool
	{
		private readonly int m_MaxPool;
		private readonly TimeSpan m_MaxAge;
		private readonly Hashtable m_Hashtable = new Hashtable();

		private DateTime lastFlush;
	    private IEcoSpacePoolOverride _poolOverride;

	    public void InstallPoolOverride(IEcoSpacePoolOverride poolOverride)
	    {
	        _poolOverride = poolOverride;
	    }
        public EcoSpacePool(int maxPool, int maxAge)
		{
			m_MaxPool = maxPool;
			lastFlush = DateTime.Now;
			// maxAge is in seconds; 300, for example, gives a five-minute lifetime measured from
			// CreateTime.
			m_MaxAge = new TimeSpan(0, 0, maxAge);
		}

		/// <summary>
		/// Gets the pool (stack) for the given type. If there is no stack in the hashtable
		/// for the given type new one is created.
		/// </summary>
		/// <param name="ecoSpaceType">The type of EcoSpace whose pool should be fetched.</param>
		/// <returns>The pool.</returns>
		private Stack EnsuredStackForType(Type ecoSpaceType)
		{
			var q = (Stack)m_Hashtable[ecoSpaceType];
			if (q == null)
			{
				q = new Stack();
				m_Hashtable[ecoSpaceType] = q;
			}
			return q;
		}

		/// <summary>
		/// Gets an EcoSpace from the pool of EcoSpaces of the given type. If there is no
		/// EcoSpace of the given type in the pool null is returned.
		/// </summary>
		/// <param name="ecoSpaceType">The type of EcoSpace to get from the pool.</param>
		/// <returns>An EcoSpace from the pool or null.</returns>
		public EcoSpace GetEcoSpace(Type ecoSpaceType)
		{
		    if (_poolOverride != null) return _poolOverride.GetEcoSpace(ecoSpaceType);
			EcoSpace result = null;
			var tooOld = new List<EcoSpace>();
			lock (m_Hashtable)
			{
				var q = EnsuredStackForType(ecoSpaceType);
				// Pops until a space young enough is found. Stale spaces popped on the way are not
				// pushed back, and an empty stack yields null.
				while (result == null && q.Count > 0)
				{
					var ecoSpace = (EcoSpace)q.Pop();
					if (ecoSpace.CreateTime.Add(m_MaxAge) > DateTime.Now)
					{
						result = ecoSpace;
					}
					else
					{
						tooOld.Add(ecoSpace);
					}
				}
			}
			// Stale spaces are deactivated after the lock is released, so other threads are not
			// held while they shut down.
			foreach (var ecoSpace in tooOld) ecoSpace.Active = false;
			return result;
		}

		/// <summary>
		/// Returns an EcoSpace to the pool of EcoSpaces of its type.
		/// </summary>
		/// <param name="ecoSpace">The EcoSpace to return to the pool.</param>
		public void ReturnEcoSpace(EcoSpace ecoSpace)
		{
		    if (_poolOverride != null)
		    {
		        _poolOverride.ReturnEcoSpace(ecoSpace);
		        return;
		    }
			lock (m_Hashtable)
			{
				var q = EnsuredStackForType(ecoSpace.GetType());
				// Spaces created before the last flush are refused, as are returns past m_MaxPool.
				// Refused spaces are deactivated below.
				if (q.Count < m_MaxPool && ecoSpace.CreateTime > lastFlush)
				{
					if (q.Contains(ecoSpace)) throw new ArgumentException(WebStringRes.sEcoSpaceAlreadyInPool);
					q.Push(ecoSpace);
					// Cleared so the deactivation after the lock skips a space that was pooled.
					ecoSpace = null;
				}
			}
			if (ecoSpace != null) ecoSpace.Active = false;
		}

		public void RemoveAndDeactiveateAll()
		{
			lock (m_Hashtable)
			{
				foreach (Stack q in m_Hashtable.Values)
					while (q.Count > 0)
						((EcoSpace)q.Pop()).Active = false;
			}
		}

		internal void FlushPool(Type ecoSpaceType)
		{
			lock (m_Hashtable)
			{
				// Recording the flush time makes ReturnEcoSpace refuse spaces created earlier that
				// are still checked out.
				lastFlush = DateTime.Now;
				var q = EnsuredStackForType(ecoSpaceType);
				while (q.Count > 0)
				{
					var ecoSpace = (EcoSpace)q.Pop();
					ecoSpace.Active = false;
				}
			}
		}
	}
}
