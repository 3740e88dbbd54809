using Eco.Ocl.Support;
using Eco.Cache;

namespace Eco.ObjectRepresentation.Impl {
    /// <summary>
    /// Internal interface to allow an outside class to restructure the contents of ElementCollection.
    /// </summary>
    internal interface ICollectionContentImplProvider {
        /// <summary>
        /// GetContent hands over the content itself, while ShareContent returns content meant to be
        /// shared between collections.
        /// </summary>
        ElementCollectionContentImpl GetContent();
        ElementCollectionContentImpl ShareContent();
    }
}
