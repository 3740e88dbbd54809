using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Eco.Handles;

namespace Eco.WinForm
{
  /// <summary>
  /// Finds the handle and the data source a control is bound to, through BindingSources, and
  /// formats empty image cells.
  /// </summary>
  public static class EcoWinFormHelper
  {
    private static readonly Bitmap EmptyImage = new Bitmap(1, 1);

    /// <summary>
    /// The list data source of a grid or list control (its BindingSource when it has one), else
    /// the data source of its first binding; null for none.
    /// </summary>
    public static object ConnectedDataSource(Control control)
    {
      if (control == null)
        return null;
      if (control is DataGridView)
        return (control as DataGridView).DataSource;
      if (control is ListControl)
        return (control as ListControl).DataSource;
      foreach (Binding binding in control.DataBindings)
        return binding.DataSource;
      return null;
    }

    /// <summary>
    /// The handle a control or a BindingSource is connected to, following BindingSources down to
    /// the handle; null when the source is no handle.
    /// </summary>
    public static ElementHandle ConnectedHandle(object controlOrSource)
    {
      object source = controlOrSource is Control ? ConnectedDataSource(controlOrSource as Control) : controlOrSource;
      while (source is BindingSource)
        source = (source as BindingSource).DataSource;
      return source as ElementHandle;
    }

    /// <summary>
    /// A null value in an image column shows as an empty image instead of the "missing image" mark.
    /// </summary>
    public static void DataGridView_CellFormattingEmptyImages(object sender, DataGridViewCellFormattingEventArgs e)
    {
      DataGridView grid = sender as DataGridView;
      if (grid == null || e.ColumnIndex < 0 || !(grid.Columns[e.ColumnIndex] is DataGridViewImageColumn))
        return;
      if (e.Value == null || e.Value == DBNull.Value)
      {
        e.Value = EmptyImage;
        e.FormattingApplied = true;
      }
    }
  }
}
