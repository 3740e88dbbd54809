namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// The runtime state machine of a class, built by StateMachineReader: one top region for each
    /// state machine transport of the class.
    /// </summary>
    public sealed class UmlStateMachine : IStateMachine
    {
        private readonly string m_Name;
        private readonly RegionCollection m_Regions = new RegionCollection();

        public UmlStateMachine(string name)
        {
            m_Name = name;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public IRegionCollection Regions
        {
            get { return m_Regions; }
        }

        internal void AddRegion(UmlRegion region)
        {
            m_Regions.Add(region);
        }
    }
}
