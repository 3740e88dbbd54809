/*
 * Keeps one result-memory object per access group for an Eco space, creating each one lazily under
 * a lock and releasing every stored entry when the space part is deactivated or freed.
 * InstallAsEcoService registers an instance only when the provider has no such service yet. The
 * three Func<bool> properties hold checks supplied from outside and start out null.
 */
using Eco.ModelExtender;
using Eco.ObjectRepresentation;
using System;
using System.Collections.Generic;

namespace Eco.Actions.Runtime
{
	public class AccessGroupRuntimeService : Eco.Framework.EcoSpacePart, IActionRuntimeMemoryService
	{
		private IEcoServiceProvider _es;

		public static void InstallAsEcoService(IEcoServiceProvider sp)
		{
			IActionRuntimeMemoryService existing=sp.GetEcoService<IActionRuntimeMemoryService>();
			// A service that is already registered is kept, so installing twice does not replace
			// its stored memories.
			if(existing==null)
				sp.RegisterEcoService<IActionRuntimeMemoryService>(new AccessGroupRuntimeService(sp));
		}

		/// <summary>
		/// Returns false for null; a non-null value that is not a bool throws InvalidCastException.
		/// </summary>
		public static bool AsNullableBool(object value)
		{
			if(value==null)
				return false;
			else
				return (bool)value;
		}

		public Func<bool> IsModalOkEnabled
		{
			get;set;
		}
		public Func<bool> IsUndoEnabled
		{
			get;set;
		}
		public Func<bool> IsExitEnabled
		{
			get;set;
		}

		private Dictionary<AccessGroupRuntime, AccessGroupRuntimeResultMemory> _resultMemory=new Dictionary<AccessGroupRuntime, AccessGroupRuntimeResultMemory>();

		public AccessGroupRuntimeService(IEcoServiceProvider es)
		{
			_es=es;
		}
		protected override void DoDeactivate()
		{
			CleanUpAllMemory();
		}

		private void CleanUpAllMemory()
		{
			lock(_resultMemory)
			{
				foreach(AccessGroupRuntimeResultMemory c in _resultMemory.Values)
					c.CleanForFree();
				_resultMemory.Clear();
			}
		}

		public IEcoServiceProvider SP
		{
			get
			{
				return _es;
			}
		}

		public override void CleanForFree()
		{
			CleanUpAllMemory();
		}

	    public AccessGroupRuntimeResultMemory GetAccessGroupRuntimeResultMemory(AccessGroupRuntime ag)
		{
			lock(_resultMemory)
			{
				AccessGroupRuntimeResultMemory ret;
				// Until the next cleanup, the same ag gets the same instance back; the lock stops
				// two callers from adding the same key twice.
				if(!_resultMemory.TryGetValue(ag, out ret))
				{
					ret=new AccessGroupRuntimeResultMemory(this, ag);
					_resultMemory.Add(ag, ret);
				}
				return ret;
			}
		}
	}
}
