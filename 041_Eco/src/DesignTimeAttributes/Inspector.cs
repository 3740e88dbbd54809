namespace Eco.DesignTimeAttributes
{
    /// <summary>
    /// Gives the design-time hints for a component: which setup tasks are done and which remain.
    /// A component names its inspector with <see cref="ComponentHelpAttribute"/>.
    /// </summary>
    public abstract class Inspector
    {
        /// <summary>
        /// The hint text for the component.
        /// </summary>
        public abstract string RetrieveToolTip(object component);
    }
}
