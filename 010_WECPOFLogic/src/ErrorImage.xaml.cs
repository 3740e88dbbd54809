/*
 * Code-behind for a user control whose content comes from its XAML via InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;


using System.Windows.Resources;


namespace WECPOFLogic
{
  public partial class ErrorImage : UserControl
  {
    public ErrorImage()
    {
      InitializeComponent();
    }
  }
}
