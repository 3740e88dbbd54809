using System;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
    /// <summary>
    /// Interface that must be implemented in classes wishing to be notified of changes in "Single Links"
    /// </summary>
    public interface ISingleLinkCatcher
    {
        /// <summary>
        /// Called every time a single link is modified.
        /// </summary>
        void SingleLinkModified(IAssociationEnd ae, IEcoObject oldValue, IEcoObject newValue);
    }    
}
