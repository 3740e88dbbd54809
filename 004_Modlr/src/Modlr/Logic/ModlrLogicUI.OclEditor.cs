using System;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;
using Modlr.Logic;
using Modlr.ModelEditor.Wrappers;

public static partial class ModlrLogicUI
{
	extension(ModlrLogic)
	{
		/// <summary>The edited model as a type system (cached by ModlrRunStuff until a runtime type changes).</summary>
		public static IEcoTypeSystem ModelToTypeSystem(out ITypeSystemService tss)
		{
			return Eco.Modlr.ModelEditor.Logic.ModlrRunStuff.ModelToTypeSystem(GA.Singleton.GetCurrentEcoSpace(), ModlrLogic.GetLoadedFilePath(), out tss);
		}

		/// <summary>
		/// Converts the model (unless a type system service is given) and returns the context of the
		/// named class; ok turns false when the model does not convert.
		/// </summary>
		public static StaticContextProviderForClass CheckModelAndReturnContext_Efficient(string className, ITypeSystemService optionaltss, ref bool ok)
		{
			try
			{
				return new StaticContextProviderForClass(className, optionaltss);
			}
			catch (Exception e)
			{
				ok = false;
				System.Windows.Forms.MessageBox.Show(e.Message, "The model does not convert");
				return null;
			}
		}

		/// <summary>
		/// Opens 038's OCL editor on the expression; onOkAction gets the expression at each Ok. Returns the
		/// edited expression, or the given one when the editor is cancelled.
		/// </summary>
		public static string BringUpOCLEditor(string header, OclEditorKind oclEditorKind, string exp, IStaticContext staticContext,
			IExternalVariableList variables, IClassifier expectedType, IClassifier context, TelmeVan.Span optionalVmContext, Action<string> onOkAction)
		{
			ITypeService typeService = staticContext.OclTypeService;
			if (oclEditorKind == OclEditorKind.action)
				typeService = staticContext.ActionLanguageTypeService;
			if (oclEditorKind == OclEditorKind.ps)
				typeService = staticContext.OclPsTypeService;
			IEcoServiceProvider services = (staticContext as StaticContextProviderForClass)?.TypeSystemService.StaticEcoServices;
			if (services == null)
			{
				ITypeSystemService tss;
				ModlrLogic.ModelToTypeSystem(out tss);
				services = tss.StaticEcoServices;
			}
			var editor = new NorviRen.WPF.NewOclEditor();
			var window = new System.Windows.Window { Title = header, Content = editor, Width = 800, Height = 400 };
			editor.Init(typeService, staticContext.TypeSystem, services.GetVariableFactoryService(), context, exp, variables, false, expectedType, null);
			editor.OnCloseOk += (s, e) => { onOkAction?.Invoke(editor.OclExpr); window.DialogResult = true; };
			editor.OnCloseCancel += (s, e) => window.DialogResult = false;
			return window.ShowDialog() == true ? editor.OclExpr : exp;
		}

		/// <summary>
		/// Passes a reload of the current model on to the model tree (the IDE's models tool window,
		/// installed with GA.InstallModlrTree): it shows the model again.
		/// </summary>
		public static void FlagCurrentModelAsMustReloadToModlrTree(Action reloadAction)
		{
			GA.Singleton.ReloadModlrTree();
		}
	}
}
