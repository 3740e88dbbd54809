namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// Serializable form of a state machine region: its vertexes, its transitions and the attribute
    /// that holds the current state.
    /// </summary>
    public class RegionTransport
    {
        public string Name;
        public string StateAttribute;
        public VertexTransport[] Vertexes;
        public TransitionTransport[] Transitions;
    }
}
