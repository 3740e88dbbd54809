namespace Eco.UmlRt
{
    /// <summary>
    /// The direction of a method parameter.
    /// </summary>
    public enum ParameterDirectionKind
    {
        In,
        Out,
        InOut
    }
}
