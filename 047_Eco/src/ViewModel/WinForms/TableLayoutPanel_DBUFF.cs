/*
 * Supplies a TableLayoutPanel that paints with double buffering turned on and stays out of the
 * designer toolbox.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Eco.ViewModel.WinForms
{
  [ToolboxItem(false)]
  public class TableLayoutPanel_DBUFF:TableLayoutPanel
  {
    public TableLayoutPanel_DBUFF()
    {
      this.DoubleBuffered = true;
    }        
  }

}
