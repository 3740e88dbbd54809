/*
 * Contract for the service that holds per-access-group result memories: it exposes its service
 * provider, looks up memories lazily and holds settable checks for modal OK, undo and exit.
 */
using Eco.ModelExtender;
using Eco.ObjectRepresentation;
using System;

namespace Eco.Actions.Runtime
{
	public interface IActionRuntimeMemoryService
	{
		IEcoServiceProvider SP
		{
			get;
		}

		AccessGroupRuntimeResultMemory GetAccessGroupRuntimeResultMemory(AccessGroupRuntime ag);

		Func<bool> IsModalOkEnabled
		{
			get;set;
		}
		Func<bool> IsUndoEnabled
		{
			get;set;
		}
		Func<bool> IsExitEnabled
		{
			get;set;
		}
	}
}
