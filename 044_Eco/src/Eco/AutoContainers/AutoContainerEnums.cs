using Eco.UmlRt;
using Eco.UmlRt.Impl;
using System.Security.Permissions;

namespace Eco.AutoContainers
{
    #region  enums

    /// <summary>
    /// Selects how a request for a container treats one that is already open for the same class or
    /// element.
    /// </summary>
    public enum ContainerReusage
    {
        /// <summary>
        /// don't reuse a previous container, always create a new one
        /// </summary>
        NeverReuse,
        /// <summary>
        /// if there already is a container for the same class, reuse that container, assume everything is the same
        /// </summary>
        ReuseForClass,
        /// <summary>
        /// if there already is a container for the element, reuse that container
        /// </summary>
        ReuseForElement
    }

    /// <summary>
    /// Controls which members an automatically built container shows; every value includes members
    /// inherited from superclasses.
    /// </summary>
    public enum AutoContainerMemberVisibility
    {

        /// <summary>
        /// show all members, including members of superclasses
        /// </summary>
        AllMembers,
        /// <summary>
        /// show protected, internal, and public members, including members of superclasses
        /// </summary>
        ProtectedOrHigher,
        /// <summary>
        /// show only public members, including members of superclasses
        /// </summary>
        PublicOnly,
    }

    #endregion
}
