namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// The trigger of a trigger method: calling the method fires the transitions it triggers. It
    /// has the method's name.
    /// </summary>
    public sealed class UmlMethodTrigger : SimpleUmlRtElement, IMethodTrigger
    {
        private readonly IMethod m_Method;

        public UmlMethodTrigger(string name, IMethod method)
            : base(name)
        {
            m_Method = method;
        }

        public IMethod Method
        {
            get { return m_Method; }
        }
    }
}
