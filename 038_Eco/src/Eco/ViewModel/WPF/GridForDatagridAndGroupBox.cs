/*
 * A Grid whose background is transparent rather than null, so WPF hit-tests clicks on its empty
 * areas too.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace Eco.ViewModel.WPF
{
    public class GridForDatagridAndGroupBox : Grid
    {
        public GridForDatagridAndGroupBox()
        {
            this.Background = new SolidColorBrush(Colors.Transparent);
        }
    }
}
