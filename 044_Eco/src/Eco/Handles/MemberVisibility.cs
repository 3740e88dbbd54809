namespace Eco.Handles
{
    /// <summary>
    /// Takes the same values as AutoContainerMemberVisibility, but for handles.
    /// </summary>
    public enum MemberVisibility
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
}
