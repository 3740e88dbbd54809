/*
 * Declares the contract a service offers for global actions and access groups, made up of a
 * service provider, runtime result memories for each access group or action, a change publisher
 * and settable enablement callbacks, plus the framework actions a runtime can name.
 */
using Eco.ObjectRepresentation;
using Eco.Subscription;
using System;

namespace Eco.Actions.Runtime
{
	public interface IGlobalActionAndAccessGroupService
	{
		IEcoServiceProvider SP { get; }
		AccessGroupRuntimeResultMemory GetAccessGroupRuntimeResultMemory(AccessGroupRuntime ag);
		GlobalActionRuntimeResultMemory GetGlobalActionRuntimeResultMemory(GlobalActionRuntime ga);
		Publisher ChangeInAnyGlobalActionEnableOrVisiblePublisher { get; }
		/// <summary>
		/// These are settable, so the callbacks that decide enablement are assigned from outside
		/// rather than computed by the service itself.
		/// </summary>
		Func<bool> IsModalOkEnabled { get; set; }
		Func<bool> IsUndoEnabled { get; set; }
		Func<bool> IsExitEnabled { get; set; }
	}
	public enum ExecuteFrameworkRuntimeActionRT
	{
		Save,
		Refresh,
		Undo,
		Redo,
		Exit,
		None,
		BusinessDelete,
		DoModalOk,
		Cancel,
		ReadOnlyModeToggle,
		BackwardsNav,
		ClosePopup,
		SaveAndShowViewModelAsModalDialogOrTab
	}
}
