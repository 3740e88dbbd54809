using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ModelLayer;
using Eco.NamedActions;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using TelmeVan;

namespace Modlr.Logic
{
	/// <summary>
	/// The model tree's actions: adding packages, classes, view models, processes, categories and
	/// diagrams; importing and exporting files; the package settings. Each runs twice (see
	/// NamedObjectAction): in the init pass it only sets how it is shown.
	/// </summary>
	public partial class GA
	{
		/// <summary>The package the action was called on (or the package of the selection), else the one new things go to.</summary>
		private static Package PackageOf(NamedObjectAction nac)
		{
			object o = nac.ObjectToPerformActionOn?.AsObject;
			return o as Package ?? (o as ModelElement)?.Package_ ?? ModlrLogic.MostLikelyIntendedPackage(Singleton.GetCurrentEcoSpace());
		}

		private static string AskFile(bool save, string filter, string defaultExt)
		{
			System.Windows.Forms.FileDialog dialog = save ? new System.Windows.Forms.SaveFileDialog() : new System.Windows.Forms.OpenFileDialog();
			using (dialog)
			{
				dialog.Filter = filter;
				dialog.DefaultExt = defaultExt;
				return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.FileName : null;
			}
		}

		/// <summary>Lists the referenced packages (file names) and adds (reads a package file as referenced) or removes one.</summary>
		static void A_EditReferencedPackages(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			string list = string.Join(Environment.NewLine, es.ReferencedPackageFileNames());
			var answer = System.Windows.Forms.MessageBox.Show("Referenced packages:" + Environment.NewLine + (list == "" ? "(none)" : list) + Environment.NewLine + Environment.NewLine + "Yes: add a referenced package file. No: remove one.", "Referenced packages", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
			if (answer == System.Windows.Forms.DialogResult.Yes)
			{
				string file = AskFile(false, "Eco package (*.ecopkg)|*.ecopkg|All files|*.*", "ecopkg");
				if (file != null)
					es.AddReferencedPackage(file, ReadPackageFile(es, file));
			}
			else if (answer == System.Windows.Forms.DialogResult.No)
			{
				string file = Microsoft.VisualBasic.Interaction.InputBox("File name of the referenced package to remove", "Referenced packages", es.ReferencedPackageFileNames().FirstOrDefault() ?? "");
				if (es.ReferencedPackageFileNames().Contains(file))
					es.RemoveReferencedPackage(file);
			}
		}

		private static Package ReadPackageFile(EcoModelLayerSpace es, string file)
		{
			using (StreamReader sr = new StreamReader(file, System.Text.Encoding.UTF8))
				return new PackageXmlReader(es, true, new KnownAndNewModlrFileReaderTracker()).ReadPackage(sr);
		}

		static void A_AddPackage(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			Package p = ModlrLogic.CreatePackage(es);
			p.Name = ModlrLogic.UniqifyName(es, "Package", "Package", "");
			nac.ResultFromAction = p;
		}

		static void A_AddSubPackage(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			Package p = new Package(es) { Name = ModlrLogic.UniqifyName(es, "Package", "Package", "") };
			p.Package_ = PackageOf(nac);
			nac.ResultFromAction = p;
		}

		/// <summary>A new view model, opened in the view model editor.</summary>
		static void A_ViewModel(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			Span span = ModlrLogic.CreateViewModel(Singleton.GetCurrentEcoSpace());
			nac.ResultFromAction = span;
			ModlrLogic.ShowViewModelEditor(span, "");
		}

		/// <summary>A new process definition with its process diagram, which is shown.</summary>
		static void A_AddProcessDef(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			VACDefinition def = new VACDefinition(es) { Name = ModlrLogic.UniqifyName(es, "VACDefinition", "Process", "") };
			def.Package_ = PackageOf(nac);
			VACDiagram diagram = new VACDiagram(es) { Name = def.Name };
			def.Diagrams.Add(diagram);
			nac.ResultFromAction = def;
			ModlrLogic.OnShowVACDiagram?.Invoke(es, diagram);
		}

		static void A_Category(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			nac.ResultFromAction = new Category(es) { Name = ModlrLogic.UniqifyName(es, "Category", "Category", "") };
		}

		/// <summary>The model's enumerations and, for the one selected, its values, in two grids.</summary>
		static void A_EditEnums(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			var enums = new System.Collections.ObjectModel.ObservableCollection<Enumeration>(es.Extents.AllInstances<Enumeration>());
			DataGrid enumGrid = new DataGrid { ItemsSource = enums, AutoGenerateColumns = false, CanUserAddRows = false };
			enumGrid.Columns.Add(new DataGridTextColumn { Header = "Enumeration", Binding = new System.Windows.Data.Binding("Name") });
			enumGrid.Columns.Add(new DataGridTextColumn { Header = "CodeComment", Binding = new System.Windows.Data.Binding("CodeComment") });
			DataGrid valueGrid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false };
			valueGrid.Columns.Add(new DataGridTextColumn { Header = "Value", Binding = new System.Windows.Data.Binding("Name") });
			enumGrid.SelectionChanged += (s, e) => valueGrid.ItemsSource = (enumGrid.SelectedItem as Enumeration)?.EnumValues.ToList();
			Button addEnum = new Button { Content = "Add enumeration", Margin = new Thickness(4) };
			addEnum.Click += (s, e) => enums.Add(new Enumeration(es) { Name = ModlrLogic.UniqifyName(es, "Enumeration", "Enumeration", ""), Package_ = PackageOf(nac) });
			Button addValue = new Button { Content = "Add value", Margin = new Thickness(4) };
			addValue.Click += (s, e) =>
			{
				if (!(enumGrid.SelectedItem is Enumeration en))
					return;
				en.EnumValues.Add(new EnumValue(es) { Name = "Value" + (en.EnumValues.Count + 1) });
				valueGrid.ItemsSource = en.EnumValues.ToList();
			};
			StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
			buttons.Children.Add(addEnum);
			buttons.Children.Add(addValue);
			Grid grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			Grid.SetColumn(valueGrid, 1);
			grid.Children.Add(enumGrid);
			grid.Children.Add(valueGrid);
			DockPanel dp = new DockPanel();
			DockPanel.SetDock(buttons, Dock.Bottom);
			dp.Children.Add(buttons);
			dp.Children.Add(grid);
			new Window { Title = "Enumerations", Content = dp, Width = 700, Height = 450 }.ShowDialog();
		}

		/// <summary>A new class diagram, shown.</summary>
		static void A_AddDiagram(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			Diagram d = ModlrLogic.CreateDiagram(es);
			d.Name = ModlrLogic.UniqifyName(es, "Diagram", "Diagram", "");
			nac.ResultFromAction = d;
			ModlrLogic.OnShowClassDiagram?.Invoke(es, d);
		}

		/// <summary>A new process diagram, shown.</summary>
		static void A_AddProcessDiagram(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			VACDiagram d = new VACDiagram(es) { Name = ModlrLogic.UniqifyName(es, "VACDiagram", "ProcessDiagram", "") };
			nac.ResultFromAction = d;
			ModlrLogic.OnShowVACDiagram?.Invoke(es, d);
		}

		/// <summary>A new step last in the process.</summary>
		static void A_AddVACStep(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			VACDefinition def = nac.ObjectToPerformActionOn.AsObject as VACDefinition;
			VACStep step = new VACStep(Singleton.GetCurrentEcoSpace()) { Name = "Step" + (def.VACSteps.Count + 1) };
			def.VACSteps.Add(step);
			nac.ResultFromAction = step;
		}

		/// <summary>Shows the process diagram of the placed process (its own diagram, made when it has none).</summary>
		static void A_EditVAC(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			VACDefinition def = (nac.ObjectToPerformActionOn.AsObject as PlacedVAC)?.VACDefinition;
			if (def == null)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			VACDiagram diagram = def.Diagrams.OfType<VACDiagram>().FirstOrDefault();
			if (diagram == null)
			{
				diagram = new VACDiagram(es) { Name = def.Name };
				def.Diagrams.Add(diagram);
			}
			ModlrLogic.OnShowVACDiagram?.Invoke(es, diagram);
		}

		static void A_AddClass(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			Package p = PackageOf(nac);
			Class c = new Class(es) { Name = ModlrLogic.UniqifyName(es, "Class", "Class", "") };
			c.Package_ = p;
			ModlrLogic.MostLikelyIntendedPackage_Install(p, es);
			nac.ResultFromAction = c;
		}

		/// <summary>
		/// An EcoModeler file holds a package as XML, read as an .ecopkg file is; its package joins
		/// the model.
		/// </summary>
		static void A_ImportEcoModeler(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(false, "EcoModeler (*.mmcseco)|*.mmcseco|All files|*.*", "mmcseco");
			if (file != null)
				nac.ResultFromAction = ReadPackageFile(Singleton.GetCurrentEcoSpace(), file);
		}

		static void A_ImportEcoPackage(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(false, "Eco package (*.ecopkg)|*.ecopkg|All files|*.*", "ecopkg");
			if (file != null)
				nac.ResultFromAction = ReadPackageFile(Singleton.GetCurrentEcoSpace(), file);
		}

		/// <summary>Reads a .modlr file into the model (what it holds is added to what is there).</summary>
		static void A_ImportEcoModlr(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(false, "Modlr (*.modlr)|*.modlr", "modlr");
			if (file == null)
				return;
			nac.CreateUndoBlock = false;
			var result = ModlrFileHandler.LoadModlrFile(Singleton.GetCurrentEcoSpace(), file, true, true, ModlrFileHandler.GetCurrentAssetsTKPath(true));
			ShowConsistency(result);
		}

		/// <summary>Merges a .modlr file into the model, keeping the model's styles.</summary>
		static void A_MergeModlrFile(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(false, "Modlr (*.modlr)|*.modlr", "modlr");
			if (file != null)
				ModlrFileHandler.MergeModlrFileAndClean(Singleton.GetCurrentEcoSpace(), file);
		}

		private static void ShowConsistency(ModelConsistencyResult result)
		{
			if (result != null && result.HasErrors)
				System.Windows.Forms.MessageBox.Show(result.Errors, "Read with errors");
		}

		/// <summary>
		/// Reads the EcoSpace of an assembly: a new package gets a class for each of its classes (with
		/// superclass, abstract flag and own attributes).
		/// </summary>
		static void A_ImportAssembly(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(false, "Assembly (*.dll;*.exe)|*.dll;*.exe", "dll");
			if (file == null)
				return;
			Type spaceType = System.Reflection.Assembly.LoadFrom(file).GetTypes().FirstOrDefault(t => typeof(Eco.Handles.DefaultEcoSpace).IsAssignableFrom(t) && !t.IsAbstract);
			if (spaceType == null)
			{
				System.Windows.Forms.MessageBox.Show("No EcoSpace in " + file);
				return;
			}
			var source = (Eco.Handles.DefaultEcoSpace)Activator.CreateInstance(spaceType);
			IEcoTypeSystem ts = source.GetEcoService<Eco.Services.ITypeSystemService>().TypeSystem;
			var es = Singleton.GetCurrentEcoSpace();
			Package p = new Package(es) { Name = ModlrLogic.UniqifyName(es, "Package", spaceType.Name, "") };
			var made = new System.Collections.Generic.Dictionary<IClass, Class>();
			foreach (IClass ic in ts.AllClasses)
				made[ic] = new Class(es) { Name = ic.Name, IsAbstract = ic.IsAbstract, Package_ = p };
			foreach (var pair in made)
			{
				if (pair.Key.SuperClass != null && made.ContainsKey(pair.Key.SuperClass))
					pair.Value.Superclass = made[pair.Key.SuperClass];
				foreach (IAttribute ia in pair.Key.Features.OfType<IAttribute>())
					pair.Value.Feature.Add(new Eco.ModelLayer.Attribute(es) { Name = ia.Name, AttributeType = ia.Type_?.ObjectType?.Name ?? "String" });
			}
			nac.ResultFromAction = p;
		}

		static void A_ImportSnippets(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(false, "Snippets (*.snippets)|*.snippets|All files|*.*", "snippets");
			if (file != null)
				ModlrFileHandler.LoadSnippetFile(Singleton.GetCurrentEcoSpace(), file);
		}

		static void A_ExportSnippets(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(true, "Snippets (*.snippets)|*.snippets", "snippets");
			if (file != null)
				ModlrFileHandler.SaveSnippetFile(Singleton.GetCurrentEcoSpace(), File.Create(file));
		}

		/// <summary>Snippets given as the XML of a snippets file (a plugin's) join the model.</summary>
		private static void ImportSnippetsXml(EcoModelLayerSpace es, string xml)
		{
			new ActionXmlReader(es, true, new KnownAndNewModlrFileReaderTracker()).ReadSnippets(new StringReader(xml));
		}

		/// <summary>
		/// Reads a NorviRenServer data statistics file (lines "ClassName;count") and notes each count
		/// on its class as the tagged value NorviRenServerDataStats.
		/// </summary>
		static void A_ImportNorviRenServerDataStats(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(false, "Data stats (*.csv;*.txt)|*.csv;*.txt|All files|*.*", "csv");
			if (file == null)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split(';', ',');
				Class c = parts.Length == 2 ? ModlrLogic.FindClassFromName(es, parts[0].Trim()) : null;
				if (c != null)
					c.SetTaggedValue("NorviRenServerDataStats", parts[1].Trim());
			}
		}

		static void A_ExportXMI(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(true, "XMI (*.xmi)|*.xmi", "xmi");
			if (file == null)
				return;
			using (FileStream fs = File.Create(file))
				new XMIExpImp(Singleton.GetCurrentEcoSpace(), fs).ExportXMI();
		}

		static void A_ImportXMI(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			string file = AskFile(false, "XMI (*.xmi;*.xml)|*.xmi;*.xml", "xmi");
			if (file == null)
				return;
			using (FileStream fs = File.OpenRead(file))
				new XMIExpImp(Singleton.GetCurrentEcoSpace(), fs).ImportXMI();
		}

		/// <summary>Shows the documentation of the selected class (of the model's first class from the tree) in the host's documentation view.</summary>
		static void A_PublishDocumentation(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			Class c = nac.ObjectToPerformActionOn?.AsObject as Class ?? es.Extents.AllInstances<Class>().FirstOrDefault();
			ModlrLogic.OnDocumentation?.Invoke(es, c);
		}

		/// <summary>A referenced package becomes part of this model (saved with it); offered only for referenced packages.</summary>
		static void A_AdoptPackage(NamedObjectAction nac)
		{
			Package p = nac.ObjectToPerformActionOn.AsObject as Package;
			var es = Singleton.GetCurrentEcoSpace();
			if (nac.InitPass)
			{
				nac.AddToMenu = es.IsReferencedPackage(p);
				return;
			}
			es.AdoptReferencedPackage(p);
		}

		static void A_StricterRequiresRootRules(NamedObjectAction nac)
		{
			TogglePackageTaggedValue(nac, "StricterRequiresRootRules");
		}

		static void A_StricterVCurrentRecursionRule(NamedObjectAction nac)
		{
			TogglePackageTaggedValue(nac, "StricterVCurrentRecursionRules");
		}

		/// <summary>A checked menu entry over a boolean tagged value of the package ("True"/"False").</summary>
		private static void TogglePackageTaggedValue(NamedObjectAction nac, string tag)
		{
			Package p = nac.ObjectToPerformActionOn.AsObject as Package;
			if (nac.InitPass)
			{
				nac.Checkable = true;
				nac.Checked = p.GetTaggedValueBool(tag, false);
				return;
			}
			p.SetTaggedValue(tag, nac.Checked ? "True" : "False");
		}

		static void A_DefaultOptOutOnNewViewModels(NamedObjectAction nac)
		{
			Package p = nac.ObjectToPerformActionOn.AsObject as Package;
			if (nac.InitPass)
			{
				nac.Checkable = true;
				nac.Checked = p.DefaultOptOutActionsOnNewViewModels;
				return;
			}
			p.DefaultOptOutActionsOnNewViewModels = nac.Checked;
		}
	}
}
