using System;
using Eco.Services;
using ModlrExtendedModelLayer;

namespace Modlr.Logic
{
	/// <summary>
	/// GA's members for the IDE: the named actions, the model tree, the host's save action, and the
	/// undo block started when the model was last saved or loaded (the model is dirty when a later
	/// block holds changes).
	/// </summary>
	public partial class GA
	{
		private Eco.NamedActions.NamedObjectActionCollection _nac = new Eco.NamedActions.NamedObjectActionCollection();
		private const string SaveCheckpointBlockName = "SaveCheckpoint";
		private Action _saveAction;

		private global::Modlr.ModelEditor.ModlrTree _modlrTree;

		/// <summary>The named actions offered for the selected object (menus, smart tags, shortcuts).</summary>
		public Eco.NamedActions.NamedObjectActionCollection Nac
		{
			get { return _nac; }
		}

		/// <summary>The IDE's model tree; it is shown the space GA works on.</summary>
		public void InstallModlrTree(global::Modlr.ModelEditor.ModlrTree modlrTree)
		{
			_modlrTree = modlrTree;
		}

		/// <summary>The model tree shows GA's space again (its model was reloaded).</summary>
		internal void ReloadModlrTree()
		{
			if (_modlrTree != null)
				_modlrTree.SetEcoSpace(_ecoSpace);
		}

		/// <summary>Selects the element's node in the model tree, when the tree shows it.</summary>
		internal void FocusInTree(object element)
		{
			if (_modlrTree != null)
				_modlrTree.SelectNodeOf(element);
		}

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
