using Eco.ObjectRepresentation;

namespace Eco.Handles
{
    /// <summary>
    /// A set of OCL variables that handles make available to their expressions.
    /// </summary>
    public interface IOclVariables
    {
        IExternalVariableList VariableList { get; }
    }
}
