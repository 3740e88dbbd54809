/*
 * Plain holder pairing a header text and an HTML string with a view model column.
 */
namespace Eco.BootstrapLayout
{
    public class RenderingDevInfo
    {
        public string headerText;
        public string html;
        public Eco.ViewModel.Runtime.ViewModelColumn vcol;
    }
}
