/*
 * User control that only loads its XAML-defined content when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorviRen.WPF
{
  public partial class BusyAnimation : UserControl
  {
    public BusyAnimation()
    {
      InitializeComponent();
    }
  }
}
