/*
 * Lists three vertex kinds: regular, initial and final states.
 */
namespace Eco.Internal.StateMachineTransport {
    public enum VertexKind {
        RegularState,
        InitialState,
        FinalState
    }
}
