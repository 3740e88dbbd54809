/*
 * Data holder pairing a context view and id with an action.
 */
using Eco.Actions.Runtime;

namespace Eco.MVC
{
    public class ModalityCookie
    {
        public string ContextView { get; set; }
        public string ContextId { get; set; }
        public AbstractActionRuntime Action { get; set; }
    }
}
