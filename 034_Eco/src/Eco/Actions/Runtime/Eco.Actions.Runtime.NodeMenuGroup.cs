/*
 * Describes a menu group by identity, name and sort key. Its name is passed through the UI
 * translation service when one is registered and is returned unchanged otherwise.
 */
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.Actions.Runtime
{
    public class MenuGroupRuntime
    {
        public string Identity { get; internal set; }
        public string Name { get; internal set; }
        public string SortKey { get; internal set; }
        /// <summary>Returns the name of the MenuGroup, possibly translated</summary>
        public string GetNameWithTranslation(IEcoServiceProvider sp)
        {
            string result = Name;
            INorviRenUITranslation um = sp.GetEcoService<INorviRenUITranslation>();
            if (um != null) return um.Translate(result);
            return result;
        }
    }
}
