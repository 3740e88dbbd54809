using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// A region of a state machine or composite state: its vertices (the initial pseudo state among
    /// them), its transitions and the attribute that holds its current state by name.
    /// </summary>
    public sealed class UmlRegion : SimpleUmlRtElement, IRegion
    {
        private readonly IRegionContainer m_Container;
        private readonly StateNamedCollection m_States = new StateNamedCollection();
        private readonly TransitionCollection m_Transitions = new TransitionCollection();
        private readonly List<UmlState> m_Vertices = new List<UmlState>();
        private IAttribute m_StateAttribute;

        public UmlRegion(string name, IRegionContainer container)
            : base(name ?? string.Empty)
        {
            m_Container = container;
        }

        public IRegionContainer Container
        {
            get { return m_Container; }
        }

        /// <summary>The states of the region, the initial pseudo state left out.</summary>
        public IStateNamedCollection States
        {
            get { return m_States; }
        }

        public IStateCollection AllStates
        {
            get
            {
                StateCollection result = new StateCollection();
                foreach (IState state in m_States)
                {
                    result.Add(state);
                    foreach (IRegion region in state.Regions)
                        foreach (IState inner in region.AllStates)
                            result.Add(inner);
                }
                return result;
            }
        }

        public ITransitionCollection Transitions
        {
            get { return m_Transitions; }
        }

        public IAttribute StateAttribute
        {
            get { return m_StateAttribute; }
            internal set { m_StateAttribute = value; }
        }

        /// <summary>The initial pseudo state, or null.</summary>
        public UmlState Initial
        {
            get
            {
                foreach (UmlState v in m_Vertices)
                    if (v.Kind == VertexKind.InitialState)
                        return v;
                return null;
            }
        }

        internal IList<UmlState> Vertices
        {
            get { return m_Vertices; }
        }

        internal void AddVertex(UmlState vertex)
        {
            m_Vertices.Add(vertex);
            if (vertex.Kind != VertexKind.InitialState)
                m_States.Add(vertex);
        }

        internal void AddTransition(UmlTransition transition)
        {
            m_Transitions.Add(transition);
        }

        /// <summary>The state of the region with the name (a plain or a full name), or null.</summary>
        public UmlState StateByName(string name)
        {
            foreach (UmlState v in m_Vertices)
                if (v.Kind != VertexKind.InitialState && (v.Name == name || v.FullName == name))
                    return v;
            return null;
        }
    }
}
