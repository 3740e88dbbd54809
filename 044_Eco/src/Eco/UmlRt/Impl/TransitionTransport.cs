namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// Serializable form of a transition; Source and Target are full vertex names (region path and
    /// vertex name joined by dots), Trigger the name of the triggering method.
    /// </summary>
    public class TransitionTransport
    {
        public string Source;
        public string Target;
        public string Trigger;
        public string Guard;
        public string GuardConstraints;
        public string Effect;
    }
}
