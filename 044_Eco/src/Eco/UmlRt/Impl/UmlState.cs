namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// A vertex of a region: a regular state (composite when it has regions), the initial pseudo
    /// state or a final state. FullName is the name the transports use: the names of the
    /// enclosing states (and of their regions when a state has more than one) joined by dots.
    /// </summary>
    public sealed class UmlState : SimpleUmlRtElement, IState
    {
        private readonly UmlRegion m_Region;
        private readonly VertexKind m_Kind;
        private readonly string m_FullName;
        private readonly IActivity m_Entry;
        private readonly IActivity m_Exit;
        private readonly RegionCollection m_Regions = new RegionCollection();
        private readonly TransitionCollection m_Outgoing = new TransitionCollection();

        public UmlState(string name, string fullName, VertexKind kind, UmlRegion region, string entry, string exit)
            : base(name ?? string.Empty)
        {
            m_FullName = fullName;
            m_Kind = kind;
            m_Region = region;
            m_Entry = new OclActivity(entry ?? string.Empty);
            m_Exit = new OclActivity(exit ?? string.Empty);
        }

        public string FullName
        {
            get { return m_FullName; }
        }

        public VertexKind Kind
        {
            get { return m_Kind; }
        }

        /// <summary>The region that holds the state.</summary>
        public UmlRegion Region
        {
            get { return m_Region; }
        }

        public IActivity Entry
        {
            get { return m_Entry; }
        }

        public IActivity Exit
        {
            get { return m_Exit; }
        }

        public bool IsComposite
        {
            get { return m_Regions.Count > 0; }
        }

        public IRegionCollection Regions
        {
            get { return m_Regions; }
        }

        public ITransitionCollection Outgoing
        {
            get { return m_Outgoing; }
        }

        internal void AddRegion(UmlRegion region)
        {
            m_Regions.Add(region);
        }

        internal void AddOutgoing(UmlTransition transition)
        {
            m_Outgoing.Add(transition);
        }
    }
}
