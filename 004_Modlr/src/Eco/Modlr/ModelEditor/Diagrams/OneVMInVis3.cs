/*
 * Groups a name, a bitmap image and a view model from the model metadata; only this assembly can
 * set them.
 */
using Eco.Persistence;
using Eco.ViewModel;
using Modlr.Logic;
using TelmeVan;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Eco.Modlr.ModelEditor.Diagrams
{
    public class OneVMInVis3
    {
        public string Name { get; internal set; }
        public BitmapImage Image { get; internal set; }
        public ModelMeta.ViewModel ViewModel { get; internal set; }
    }
}
