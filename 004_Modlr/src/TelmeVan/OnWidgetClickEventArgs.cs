/*
 * Carries the IObject tied to a widget click as one argument.
 */
using Eco.ObjectRepresentation;
using TelmeVan;
namespace TelmeVan
{
    public class OnWidgetClickEventArgs
    {
        /// <summary>
        /// Plain public field, so it stays null until a caller assigns it.
        /// </summary>
        public IObject DomainObject;
    }
}
