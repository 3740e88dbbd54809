/*
 * A WPF Grid that, when its data context becomes a rendered tuple holding a span-nesting object,
 * registers itself with the outline tree view of its owning editor. The owner is found through the
 * grid's binding group, and only Spans and WebViewViewModelEditorUC owners are handled. Each
 * measure pass also raises OnMeasureOverride.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Modlr.ModelEditor
{
    /// <summary>
    /// Add all visible nested spans and leaf spans for a given element to be able to associate actions to each level
    /// in the outline tree
    /// </summary>
    public class ActionsPerLevel : Grid
    {
        public ActionsPerLevel()
        {

            // Registration waits for binding, since the tuple is unknown at construction; each
            // later context change registers again with the new element.
            DataContextChanged += ActionsPerLevel_DataContextChanged;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
        }

        private void ActionsPerLevel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            // The tuple, its element and the element's object are checked in turn, so a null or
            // non-span context registers nothing.
            if (e.NewValue is Eco.Handles.RenderedTuple && (e.NewValue as Eco.Handles.RenderedTuple).Element != null && (e.NewValue as Eco.Handles.RenderedTuple).Element.AsObject is TelmeVan.SpanNestingBase)
            {
                // With no binding group the owner is null and registration is skipped.
                var dependencyObject = ((sender as ActionsPerLevel)?.BindingGroup?.Owner);
                if (dependencyObject is Spans)
                {
                    (dependencyObject as Spans).treeViewUC.MaintainListOfActionsPerLevel((e.NewValue as Eco.Handles.RenderedTuple).Element.AsObject as TelmeVan.SpanNestingBase, sender as ActionsPerLevel);
                }
                else if (dependencyObject is WebViewViewModelEditorUC)
                {
                    (dependencyObject as WebViewViewModelEditorUC).treeViewUC.MaintainListOfActionsPerLevel((e.NewValue as Eco.Handles.RenderedTuple).Element.AsObject as TelmeVan.SpanNestingBase, sender as ActionsPerLevel);
                }
            }
        }
        public event EventHandler<EventArgs> OnMeasureOverride;

        protected override Size MeasureOverride(Size constraint)
        {

            // Listeners run before base measuring on every measure pass but do not receive the
            // constraint.
            if (OnMeasureOverride != null)
                OnMeasureOverride(this, EventArgs.Empty);

            return base.MeasureOverride(constraint);
        }

    }
}
