/*
 * Plain settings object that carries an EcoSpace, a view name, a root id, a culture string and
 * several rendering flags, with no behavior of its own.
 */
using Eco.Handles;

namespace Eco.MVC
{
    public class AngularModel
    {
        public EcoSpace EcoSpace { get; set; }
        public string ViewName { get; set; }
        public string RootId { get; set; }
        public bool IsPopUp { get; set; }

        public bool AngularJSComponentRendering { get; set; }
        public bool GlobalModalOfferOpenStandalone { get; set; }

        public string SysCultureIfSet { get; set; }
    }
}
