/*
 * Code-behind for a user control whose content is built from its XAML by InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System.Windows.Resources;


namespace WECPOFLogic
{
  public partial class BusyAnimation : UserControl
  {
    public BusyAnimation()
    {
      // Required to initialize variables
      InitializeComponent();
    }
  }
}
