using System;
using Eco.Services;
using ModlrExtendedModelLayer;

namespace Modlr.Logic
{
	/// <summary>
	/// GA's save state: the host's save action, and the undo block started when the model was last
	/// saved or loaded; the model is dirty when a later block holds changes.
	/// </summary>
	public partial class GA
	{
		private const string SaveCheckpointBlockName = "SaveCheckpoint";
		private Action _saveAction;

		public void InstallSaveAction(Action saveAction)
		{
			_saveAction = saveAction;
		}

		public void Save()
		{
			if (_saveAction != null)
				_saveAction();
		}

		public void CreateSaveCheckpointBlock()
		{
			if (_ecoSpace == null || !_ecoSpace.Active)
				return;
			IUndoService ius = _ecoSpace.GetEcoService<IUndoService>();
			ius.UndoList.RemoveBlock(SaveCheckpointBlockName);
			ius.StartUndoBlock(SaveCheckpointBlockName);
		}

		public bool IsDirty(EcoModelLayerSpace_WithDiagrams es)
		{
			if (es == null || !es.Active)
				return false;
			IUndoBlockList undoList = es.GetEcoService<IUndoService>().UndoList;
			for (int i = undoList.Count - 1; i >= 0; i--)
			{
				if (undoList[i].ContainsChanges)
					return true;
				if (undoList[i].Name == SaveCheckpointBlockName)
					return false;
			}
			return false;
		}
	}
}
