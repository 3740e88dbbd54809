using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Eco.ModelLayer;
using Modlr.Logic;
using TelmeVan;

/// <summary>ModlrLogic's access groups editor: the model's access groups in a grid, one row each.</summary>
public static partial class ModlrLogicUI
{
	extension(ModlrLogic)
	{
		/// <summary>
		/// Shows the access groups of the model (name, expressions, interest group) for editing;
		/// "Add" makes a new one. What is changed is kept on Ok and undone on Cancel.
		/// </summary>
		public static void ShowAccessGroupsEditor(EcoModelLayerSpace es)
		{
			if (es == null)
				return;
			DataGrid grid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false };
			foreach (string p in new[] { "Name", "EnableExpression", "VisibleExpression", "ViewEnableExpression", "ActAsInterestGroup", "CodeComment" })
				grid.Columns.Add(p == "ActAsInterestGroup" ? new DataGridCheckBoxColumn { Header = p, Binding = new System.Windows.Data.Binding(p) } : new DataGridTextColumn { Header = p, Binding = new System.Windows.Data.Binding(p) });
			var groups = new System.Collections.ObjectModel.ObservableCollection<AccessGroup>(es.Extents.AllInstances<AccessGroup>());
			grid.ItemsSource = groups;
			Button add = new Button { Content = "Add", MinWidth = 75, Margin = new Thickness(4) };
			add.Click += (s, e) => groups.Add(new AccessGroup(es) { Name = ModlrLogic.UniqifyName(es, "AccessGroup", "AccessGroup", "") });
			Button ok = new Button { Content = "Ok", IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };
			Button cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
			StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
			buttons.Children.Add(add);
			buttons.Children.Add(ok);
			buttons.Children.Add(cancel);
			DockPanel dp = new DockPanel();
			DockPanel.SetDock(buttons, Dock.Bottom);
			dp.Children.Add(buttons);
			dp.Children.Add(grid);
			Window window = new Window { Title = "Access groups", Content = dp, Width = 900, Height = 500 };
			ok.Click += (s, e) => window.DialogResult = true;
			Eco.Services.IUndoService undo = es.GetEcoService<Eco.Services.IUndoService>();
			undo.StartTransaction();
			if (window.ShowDialog() == true)
				undo.CommitTransaction();
			else
				undo.RollbackTransaction();
		}
	}
}
