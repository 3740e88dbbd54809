using ModlrExtendedModelLayer;

namespace Modlr.Logic
{
	/// <summary>
	/// The editor's one set of global actions: the model EcoSpace the editor works on, and (in the
	/// rest of GA) the named actions offered for the selected object.
	/// </summary>
	public partial class GA
	{
		private static GA _singleton;
		private EcoModelLayerSpace_WithDiagrams _ecoSpace;

		public static GA Singleton
		{
			get
			{
				if (_singleton == null)
					_singleton = new GA();
				return _singleton;
			}
		}

		/// <summary>
		/// Called by the ModelEditor when it is given a model; every action works on this space. The
		/// model logic's UI calls (prototype run window, messages, settings) go to the editor's
		/// UISeparatorImp from here on.
		/// </summary>
		public void InstallEcoSpace(EcoModelLayerSpace_WithDiagrams es)
		{
			_ecoSpace = es;
			// the model's requests for UI (TelmeVan.IModlrUIEvents) come to GA
			if (es != null && this is TelmeVan.IModlrUIEvents uiEvents)
				es.RegisterEcoService(uiEvents);
			global::Modlr.Logic.NoUI.UISeparator.InstallImplementation(new Eco.Modlr.ModelEditor.Logic.UISeparatorImp());
		}

		public EcoModelLayerSpace_WithDiagrams GetCurrentEcoSpace()
		{
			return _ecoSpace;
		}

		/// <summary>Undoes the latest undo block of the model (the editor starts one every few seconds).</summary>
		public void Undo()
		{
			if (_ecoSpace != null && _ecoSpace.Active && _ecoSpace.GetEcoService<Eco.Services.IUndoService>().UndoList.Count > 0)
				_ecoSpace.GetEcoService<Eco.Services.IUndoService>().UndoLatest();
		}

		public void Redo()
		{
			if (_ecoSpace != null && _ecoSpace.Active && _ecoSpace.GetEcoService<Eco.Services.IUndoService>().RedoList.Count > 0)
				_ecoSpace.GetEcoService<Eco.Services.IUndoService>().RedoLatest();
		}
	}
}
