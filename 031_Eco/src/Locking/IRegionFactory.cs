using System.Collections;
using Eco.Cache;

namespace Eco.Locking {

    /// <summary>
    /// Subscribed Locator locking interface.
    /// </summary>
    public interface IRegionFactory {

        /// <summary>
        /// Gets the regions for a locator including both the object 
        /// region and the member region.
        /// </summary>
        /// <param name="locator"> Locator representing the object </param>
        /// <returns> A list of regions </returns>
        ArrayList GetRegionsForObject(Locator locator);

        /// <summary>
        /// Gets the regions for a member, the locator must point to a
        /// valid objref object.
        /// </summary>
        /// <param name="locator"> Locator represents a member </param>
        /// <param name="structuralFeature"> The member </param>
        /// <returns> A list of regions </returns>
        ArrayList GetRegionsForMember(Locator locator, UmlRt.IStructuralFeature structuralFeature);
    }
}
