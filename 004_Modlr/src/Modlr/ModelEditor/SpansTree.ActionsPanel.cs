using System.Collections.Generic;
using Eco.Modlr.ModelEditor.Diagrams;

namespace Modlr.ModelEditor
{
	/// <summary>
	/// The tree's level action panels: each registered panel shows the actions of its level with
	/// their opt-out and opt-in buttons, through the same panel logic as the action editor.
	/// </summary>
	public partial class SpansTree
	{
		private NewActionOptinOptOutForSpan _actionsPanelLogic;

		partial void OnActionsPerLevelChanged(Dictionary<object, ActionsPerLevel> actionsPerLevel)
		{
			var span = CurrentSpan;
			var es = Logic.GA.Singleton.GetCurrentEcoSpace();
			if (span == null || es == null)
				return;
			if (_actionsPanelLogic == null)
				_actionsPanelLogic = new NewActionOptinOptOutForSpan(es, false);
			if (!_actionsPanelLogic.InsideUpdateActionsArea)
				_actionsPanelLogic.UpdateActionsArea(null, span, true, actionsPerLevel);
		}
	}
}
