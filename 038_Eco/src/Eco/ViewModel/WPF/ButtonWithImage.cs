/*
 * A WPF Button subclass that adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Eco.ViewModel.WPF
{
	public class ButtonWithImage : Button
	{
    public ButtonWithImage() {
    }
  }
}
