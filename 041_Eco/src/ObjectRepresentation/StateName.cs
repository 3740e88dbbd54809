namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// A state name constant of generated code (new StateName("Started")).
    /// </summary>
    public class StateName : IStateName
    {
        private readonly string m_Name;

        public StateName(string name)
        {
            m_Name = name;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public override string ToString()
        {
            return m_Name;
        }
    }
}
