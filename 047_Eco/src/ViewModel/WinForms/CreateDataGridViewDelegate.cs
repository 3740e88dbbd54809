/*
 * Declares a parameterless delegate type that returns a DataGridView to whoever invokes it.
 */
using System.Windows.Forms;

namespace Eco.ViewModel.WinForms
{
  public delegate DataGridView CreateDataGridViewDelegate();
}
