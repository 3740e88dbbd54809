using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Eco.ModelLayer;
using Eco.UmlRt.Impl;
using Modlr.Logic;
using TelmeVan;

/// <summary>
/// ModlrLogic's members for the diagram side and its tool buttons: the edition check that hides
/// code generation, tooltips of diagram symbols and labels, the cardinality typed on a diagram, the
/// class a diagram or the class viewer names by id, cleaning away
/// model files no element uses.
/// </summary>
public static partial class ModlrLogicUI
{
	extension(ModlrLogic)
	{
		/// <summary>
		/// The editor runs in the Gaffr edition (its own program, not the Visual Studio package), which
		/// generates no code: its process is a Gaffr program.
		/// </summary>
		public static bool IsGaffr
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly();
				string name = entry == null ? System.Diagnostics.Process.GetCurrentProcess().ProcessName : entry.GetName().Name;
				return name.StartsWith("Gaffr", StringComparison.OrdinalIgnoreCase);
			}
		}

		/// <summary>A tooltip of header (bold, left out when empty) over text; the element is the one it tells about.</summary>
		public static ToolTip GetWPFToolTip(object modelElement, string header, string text)
		{
			var panel = new StackPanel();
			if (!string.IsNullOrEmpty(header))
				panel.Children.Add(new TextBlock { Text = header, FontWeight = FontWeights.Bold });
			if (!string.IsNullOrEmpty(text))
				panel.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
			return new ToolTip { Content = panel, Tag = modelElement };
		}

		/// <summary>
		/// A typed cardinality as the model writes it: "n" or "*" as upper bound, "*" alone as "0..*",
		/// one bound when both are equal ("1..1" is "1"). Text that is no multiplicity gives "0..1".
		/// </summary>
		public static string InputStringToValidCardinality(string typed)
		{
			MultiplicityImpl m;
			try
			{
				m = MultiplicityImpl.GetMultiplicity((typed ?? "").Replace(" ", ""));
			}
			catch (ArgumentException)
			{
				m = MultiplicityImpl.GetMultiplicity("");
			}
			string upper = m.IsUnbounded ? "*" : m.Upper.ToString();
			return m.Lower == m.Upper ? upper : m.Lower + ".." + upper;
		}

		/// <summary>
		/// The class with that id (the id its runtime class has). DragActionData.ADDCLASS asks for a new
		/// class, named Class1 (or the next free number) in the package new classes go to.
		/// </summary>
		public static Class FindClassFromId(EcoModelLayerSpace es, string id)
		{
			if (id == DragActionData.ADDCLASS)
			{
				Eco.ModelLayer.Package package = ModlrLogic.MostLikelyIntendedPackage(es) ?? ModlrLogic.CreatePackage(es);
				var cls = new Class(es);
				cls.Name = ModlrLogic.UniqifyName(es, "Class", "Class1", "");
				cls.Package_ = package;
				return cls;
			}
			return es.Extents.AllInstances<Class>().FirstOrDefault(c => c.id == id);
		}

		/// <summary>
		/// The Turnkey live editor: the view model editor, whose definition under edit the running
		/// prototype reads (ReturnLatestViewModelDefinitionIfUnderEdit). No span opens the first.
		/// </summary>
		public static void ShowViewModelLiveEditEditor(Span span, string optionalHilite)
		{
			if (span == null)
				ModlrLogic.ShowViewModelEditor();
			else
				ModlrLogic.ShowViewModelEditor(span, optionalHilite);
		}

		/// <summary>
		/// Deletes the .spans and .ecodiag files beside the loaded model that no view model or diagram
		/// is saved in any more, after the user agreed to the list.
		/// </summary>
		public static void CleanUpUnusedFiles()
		{
			var es = GA.Singleton.GetCurrentEcoSpace();
			string folder = ModlrLogic.GetLoadedFilePath();
			if (es == null || folder == "" || !Directory.Exists(folder))
				return;
			var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (Span span in es.Extents.AllInstances<Span>())
				used.Add(span.LastKnownFileName + ".spans");
			foreach (AbstractDiagram diagram in es.Extents.AllInstances<AbstractDiagram>())
				used.Add(diagram.LastKnownFileName + ".ecodiag");
			List<string> unused = Directory.GetFiles(folder, "*.spans").Concat(Directory.GetFiles(folder, "*.ecodiag"))
				.Where(f => !used.Contains(Path.GetFileName(f))).ToList();
			if (unused.Count == 0)
			{
				MessageBox.Show("No unused span or ecodiag files in " + folder);
				return;
			}
			if (MessageBox.Show("Delete these files that your model no longer uses?\r\n" + string.Join("\r\n", unused.Select(Path.GetFileName)),
				"Clean-up", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
				return;
			foreach (string f in unused)
				File.Delete(f);
		}
	}
}
