using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
    /// <summary>
    /// Interface for classes wishing to be notifed of changes made to objects involving multiple links.
    /// </summary>
    public interface IMultiLinkCatcher
    {
        /// <summary>
        /// Called each time a update in made in an association with multiplicity greater than one.
        /// </summary>
        void MultiLinkModified(IAssociationEnd ae);
    }
}
