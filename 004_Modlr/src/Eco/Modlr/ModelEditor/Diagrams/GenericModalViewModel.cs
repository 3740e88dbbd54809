using System.Windows;
using System.Windows.Controls;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ViewModel.WPF;

namespace Eco.Modlr.ModelEditor.Diagrams
{
	/// <summary>
	/// A modal window that shows a view model of the editor's own model over a root object. What is
	/// changed in it is one transaction: kept on Ok, rolled back on Cancel.
	/// </summary>
	public class GenericModalViewModel : Window
	{
		private readonly EcoSpace _es;

		public GenericModalViewModel(EcoSpace es, string viewModelName, IEcoObject root)
		{
			_es = es;
			Title = viewModelName;
			Width = 800;
			Height = 600;
			ViewModelWPFUserControl vmuc = new ViewModelWPFUserControl();
			vmuc.SetEcoSpace(es);
			vmuc.ViewModelName = viewModelName;
			vmuc.RootObject = root;
			Button ok = new Button { Content = "Ok", IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };
			ok.Click += (s, e) => DialogResult = true;
			Button cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
			StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
			buttons.Children.Add(ok);
			buttons.Children.Add(cancel);
			DockPanel dp = new DockPanel();
			DockPanel.SetDock(buttons, Dock.Bottom);
			dp.Children.Add(buttons);
			dp.Children.Add(vmuc);
			Content = dp;
		}

		/// <summary>Shows the window modally; true when closed with Ok (the changes are kept).</summary>
		public bool DoModalDialogWithTransaction()
		{
			IUndoService undo = _es.GetEcoService<IUndoService>();
			undo.StartTransaction();
			bool ok = ShowDialog() == true;
			if (ok)
				undo.CommitTransaction();
			else
				undo.RollbackTransaction();
			return ok;
		}
	}
}
