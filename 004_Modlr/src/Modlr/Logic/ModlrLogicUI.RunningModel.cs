using System;
using System.Collections.Generic;
using System.Linq;
using Eco.ModelLayer;
using Modlr.Logic;
using TelmeVan;

/// <summary>
/// ModlrLogic's members for the model debugger (OCLExecuteAndDebug): a new prototype space of the
/// current model, the model's styles as WPF resources, and the hot reload of a view model under
/// edit.
/// </summary>
public static partial class ModlrLogicUI
{
	private static readonly Dictionary<Guid, Action<string>> _hotReloadSubscribers = new Dictionary<Guid, Action<string>>();

	extension(ModlrLogic)
	{
		/// <summary>
		/// A new, inactive prototype space of the current model (errors are shown by 026's
		/// ModlrRunStuff; null when the model does not convert).
		/// </summary>
		public static RunningModel.RunningModelEcoSpace PrototypeRunGetNewRunningModelEcoSpace(bool autoForms, bool codeDressIfAvailable)
		{
			return Eco.Modlr.ModelEditor.Logic.ModlrRunStuff.PrototypeRunGetNewRunningModelEcoSpace(GA.Singleton.GetCurrentEcoSpace(), ModlrLogic.GetLoadedFilePath(), autoForms, codeDressIfAvailable);
		}

		/// <summary>The styles in the model (StylesInModel) as a WPF resource dictionary, extending the styles found from parent.</summary>
		public static System.Windows.ResourceDictionary GetStylesInModelAsWPFReourceDictionary(Eco.Handles.EcoSpace es, System.Windows.FrameworkElement parent)
		{
			var ems = (EcoModelLayerSpace)es;
			var creator = Eco.Modlr.ModelEditor.Logic.ModlrRunStuff.GetActionsRTCreator(new List<AbstractAction>(), new List<MenuGroup>(), new List<Symbol>(),
				new List<AccessGroup>(), ems.AllInstances<StylesInModel>().ToList(), null);
			return Eco.WPF.StylesInModelWPF.GenerateResourceDictionaryFromStylesInModel(creator.Iterate(), parent);
		}

		/// <summary>
		/// The callback gets the name of a view model whenever a view-model editor turns to it, so
		/// the subscriber reads its edited definition (ReturnLatestViewModelDefinitionIfUnderEdit).
		/// One callback per subscriber: a new one replaces the last.
		/// </summary>
		public static void HotReloadViewModelDefinitionIfUnderEdit(Guid subscriberId, Action<string> callbackOnViewModelChange)
		{
			if (callbackOnViewModelChange == null)
				_hotReloadSubscribers.Remove(subscriberId);
			else
				_hotReloadSubscribers[subscriberId] = callbackOnViewModelChange;
		}

		/// <summary>Tells the hot-reload subscribers that the named view model under edit changed.</summary>
		public static void ViewModelUnderEditChanged(string viewModelName)
		{
			foreach (Action<string> callback in _hotReloadSubscribers.Values.ToList())
				callback(viewModelName);
		}
	}
}
