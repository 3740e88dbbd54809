using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.ViewModel.WPF;
using Modlr.Logic;
using TelmeVan;

/// <summary>
/// ModlrLogic for the view-model editor's action panels and the small editors: the editor's
/// keyboard shortcuts, the styles-in-model window, style fonts, a view model
/// of the model shown in a window, Material Design resources, a report column's static text and
/// the element a diagram shape documents.
/// </summary>
public static partial class ModlrLogicUI
{
	private static Eco.Modlr.ModelEditor.StylesInModelForm _stylesInModelForm;
	private static ResourceDictionary _materialDesignResources;
	private static string _materialDesignResourcesPath;

	extension(ModlrLogic)
	{
		/// <summary>Ctrl+Z undoes, Ctrl+Y redoes and Ctrl+S saves the model, wherever the key is pressed in the editor.</summary>
		public static void HandleUndoRedoAndCommonKeyboardshortcuts(KeyEventArgs e)
		{
			if (e.Handled || (Keyboard.Modifiers & ModifierKeys.Control) == 0)
				return;
			switch (e.Key)
			{
				case Key.Z: GA.Singleton.Undo(); e.Handled = true; break;
				case Key.Y: GA.Singleton.Redo(); e.Handled = true; break;
				case Key.S: GA.Singleton.Save(); e.Handled = true; break;
			}
		}

		/// <summary>The styles-in-model window over the space, one at a time: shown again when open.</summary>
		public static void ShowStylesInModelForm(Eco.Handles.EcoSpace es)
		{
			if (_stylesInModelForm == null)
			{
				_stylesInModelForm = new Eco.Modlr.ModelEditor.StylesInModelForm();
				_stylesInModelForm.SetEcoSpace(es);
			}
			_stylesInModelForm.Show();
			_stylesInModelForm.BringToFront();
		}

		/// <summary>Called by the styles-in-model window when it closes; the next request opens a new one.</summary>
		public static void StylesInModelWasClosed()
		{
			_stylesInModelForm = null;
		}

		/// <summary>Lists every font installed on this machine among the model's style fonts (as built-in fonts), once.</summary>
		public static void RefreshStyleFont()
		{
			var es = GA.Singleton.GetCurrentEcoSpace();
			if (es == null)
				return;
			var stylesInModel = es.Ocl.Evaluate("StylesInModel.oclSingleton").GetValue<StylesInModel>();
			if (stylesInModel == null)
				return;
			var known = stylesInModel.StyleFonts.Select(f => f.FamilyName).ToList();
			foreach (var family in System.Windows.Media.Fonts.SystemFontFamilies.Select(f => f.Source).OrderBy(n => n))
			{
				if (!known.Contains(family))
				{
					stylesInModel.StyleFonts.Add(new StyleFont(es) { FamilyName = family, IsBuiltInFont = true });
					known.Add(family);
				}
			}
		}

		/// <summary>A window showing a view model of the editor's model over the root (none for null); the caller shows it.</summary>
		public static Window GenericWPFWindowToShowAsDialog(IEcoObject root, string viewModelName, string title, out ViewModelWPFUserControl uc)
		{
			uc = new ViewModelWPFUserControl();
			uc.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
			uc.ViewModelName = viewModelName;
			uc.RootObject = root;
			return new Window { Title = title, Content = uc, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen };
		}

		/// <summary>
		/// The Material Design resources the assistants are styled with: the ResourceDictionary in
		/// the .xaml file at path (MaterialDesign.xaml beside the editor when path is empty); path is
		/// set to the file read, or "" when there is none (an empty dictionary). Kept for later calls
		/// when cache is set.
		/// </summary>
		public static ResourceDictionary GetResourceDictionaryForMaterialDesign(ref string path, bool cache)
		{
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Path.GetDirectoryName(typeof(ModlrLogicUI).Assembly.Location), "MaterialDesign.xaml");
			if (cache && _materialDesignResources != null && _materialDesignResourcesPath == path)
				return _materialDesignResources;
			ResourceDictionary rd = new ResourceDictionary();
			if (File.Exists(path))
			{
				using (var stream = File.OpenRead(path))
					rd = (ResourceDictionary)XamlReader.Load(stream);
			}
			else
				path = "";
			if (cache)
			{
				_materialDesignResources = rd;
				_materialDesignResourcesPath = path;
			}
			return rd;
		}

		/// <summary>
		/// Puts the text in the document: RTF or a XAML section as written, anything else as plain
		/// text. A null document is created.
		/// </summary>
		public static void SetFlowDocumentContentFromString(ref FlowDocument fd, string content)
		{
			if (fd == null)
				fd = new FlowDocument();
			TextRange range = new TextRange(fd.ContentStart, fd.ContentEnd);
			string trimmed = (content ?? "").TrimStart();
			string format = trimmed.StartsWith("{\\rtf") ? DataFormats.Rtf : trimmed.StartsWith("<Section") ? DataFormats.Xaml : null;
			if (format == null)
			{
				range.Text = content ?? "";
				return;
			}
			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(content)))
				range.Load(stream, format);
		}

		/// <summary>The model element a diagram shape stands for (a placed class's class, ...); other objects as given.</summary>
		public static object ResolveToDocumentable(object obj)
		{
			if (obj is PlacedClass) return ((PlacedClass)obj).Class;
			if (obj is PlacedViewModel) return ((PlacedViewModel)obj).Span;
			if (obj is PlacedVAC) return ((PlacedVAC)obj).VACDefinition;
			if (obj is PlacedVACStep) return ((PlacedVACStep)obj).VACStep;
			if (obj is PlacedState) return ((PlacedState)obj).Vertex;
			if (obj is AssociationConnection) return ((AssociationConnection)obj).Association;
			return obj;
		}
	}
}
