namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// A transition of a region: from Source to Target when its trigger fires, its guard and the
    /// class constraints named in GuardConstraints hold; its effect runs between the source's exit
    /// and the target's entry.
    /// </summary>
    public sealed class UmlTransition : ITransition
    {
        private readonly UmlRegion m_Region;
        private readonly UmlState m_Source;
        private readonly UmlState m_Target;
        private readonly ITrigger m_Trigger;
        private readonly IExpression m_Guard;
        private readonly IActivity m_Effect;
        private readonly string[] m_GuardConstraints;

        public UmlTransition(UmlRegion region, UmlState source, UmlState target, ITrigger trigger, string guard, string effect, string[] guardConstraints)
        {
            m_Region = region;
            m_Source = source;
            m_Target = target;
            m_Trigger = trigger;
            m_Guard = new OclExpression(guard ?? string.Empty);
            m_Effect = new OclActivity(effect ?? string.Empty);
            m_GuardConstraints = guardConstraints ?? new string[0];
        }

        public ITrigger Trigger
        {
            get { return m_Trigger; }
        }

        public IExpression Guard
        {
            get { return m_Guard; }
        }

        public IActivity Effect
        {
            get { return m_Effect; }
        }

        public IRegion Region
        {
            get { return m_Region; }
        }

        public UmlState Source
        {
            get { return m_Source; }
        }

        public UmlState Target
        {
            get { return m_Target; }
        }

        /// <summary>The names of the class's constraints that must hold for the transition to fire.</summary>
        public string[] GuardConstraints
        {
            get { return m_GuardConstraints; }
        }
    }
}
