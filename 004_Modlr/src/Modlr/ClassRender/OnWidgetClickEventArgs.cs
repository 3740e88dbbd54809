/*
 * Carries the model element of a clicked widget together with the mouse event of that click.
 */
using System.Windows.Controls;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System.Windows.Controls.Primitives;

namespace Modlr.ClassRender
{
    public class OnWidgetClickEventArgs
    {
        public IElement Widget;
        public System.Windows.Input.MouseEventArgs MouseButtonEventArgs;
    }
}
