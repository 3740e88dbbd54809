using Eco.Handles;

namespace Eco.AutoContainers
{
    /// <summary>
    /// What an automatically built container is built for and how: the space its element lives in,
    /// whether editing is offered, and which members it shows.
    /// </summary>
    public class AutoContainerArgs
    {
        private readonly EcoSpace m_EcoSpace;

        public AutoContainerArgs(EcoSpace ecoSpace)
        {
            m_EcoSpace = ecoSpace;
        }

        /// <summary>The space of the element the container shows.</summary>
        public EcoSpace EcoSpace
        {
            get { return m_EcoSpace; }
        }

        /// <summary>True to show the element read-only, with no editing, linking or deleting; false by default.</summary>
        public bool ForceReadOnly { get; set; }

        /// <summary>Which members are shown; all members by default.</summary>
        public AutoContainerMemberVisibility MemberVisibility { get; set; }
    }
}
