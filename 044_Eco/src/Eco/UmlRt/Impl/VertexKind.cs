/*
 * State machine vertex kinds: regular, initial and final states.
 */
namespace Eco.UmlRt.Impl
{
    public enum VertexKind
    {
        RegularState,
        InitialState,
        FinalState
    }
}
