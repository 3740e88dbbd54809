namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// Serializable form of a state machine (its top region); the text of a [StateMachine] attribute
    /// is one of these written by XmlSerializer.
    /// </summary>
    public class StateMachineTransport : RegionTransport
    {
    }
}
