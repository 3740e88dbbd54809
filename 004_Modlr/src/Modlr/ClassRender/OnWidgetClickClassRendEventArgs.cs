/*
 * Carries a viewer widget click: the mouse event, the clicked element, and a continue-with-default
 * flag.
 */
using Eco.ObjectRepresentation;
using System.Windows.Input;

namespace Modlr.ClassRender
{
    public class OnWidgetClickClassRendEventArgs
    {
        
        public MouseEventArgs MouseButtonEventArgs;
        public IElement Widget;
        public bool ContinueWithDefault = true;
    }
}
