namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// Serializable form of a state or pseudo state, with its entry and exit actions and the regions
    /// nested in it.
    /// </summary>
    public class VertexTransport
    {
        public string Name;
        public VertexKind Kind;
        public string Entry;
        public string Exit;
        public string Representation;
        public RegionTransport[] Regions;
    }
}
