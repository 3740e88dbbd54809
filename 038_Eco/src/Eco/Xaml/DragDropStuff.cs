using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.WPF;

namespace Eco.Xaml
{
    /// <summary>
    /// The type-safe default drag and drop of a view model (AllowDefaultTypeSafeDragDrop): objects
    /// dragged as an ExternalIdRefList may be dropped on a grid whose class shows a list they
    /// conform to (they are added to it) or on a pick list combo that lists them (the first is
    /// selected); anything else is refused.
    /// </summary>
    public static class DragDropStuff
    {
        public static void CommonDragOverAndDrop(ViewModelWPFUserControl target, object sender, DragEventArgs e, bool drop)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            var refs = e.Data.GetData(typeof(ExternalIdRefList)) as ExternalIdRefList;
            var vmc = (sender as FrameworkElement)?.Tag as ViewModelClass;
            if (refs == null || vmc == null || target.EcoSpace == null)
                return;
            List<IObject> objects = refs.Select(r => r.AsIElement(target.EcoSpace) as IObject).Where(o => o != null).ToList();
            if (objects.Count == 0)
                return;
            if (sender is ComboBox)
            {
                var combo = sender as ComboBox;
                if (!combo.IsEnabled)
                    return;
                e.Effects = DragDropEffects.Link;
                if (drop)
                    combo.SelectedValue = objects[0];
                return;
            }
            var list = vmc.Handle == null ? null : vmc.Handle.Element as IObjectList;
            var listType = list == null ? null : list.UmlType as ICollectionType;
            if (list == null || list.ReadOnly || listType == null || !objects.All(o => o.UmlType.ConformsTo(listType.ElementType)))
                return;
            e.Effects = DragDropEffects.Link;
            if (drop)
                foreach (IObject o in objects.Where(o => !list.Contains(o)))
                    list.Add(o);
        }
    }
}
