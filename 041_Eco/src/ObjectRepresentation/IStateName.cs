namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// The name of a state of a class's state machine, as the generated Eco_StateMachineConsts
    /// classes hold it ("Region.State" for a state in a nested region).
    /// </summary>
    public interface IStateName
    {
        string Name { get; }
    }
}
