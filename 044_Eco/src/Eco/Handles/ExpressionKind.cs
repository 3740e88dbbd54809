namespace Eco.Handles
{
    /// <summary>
    /// The language an editable expression is written in, which decides how it is checked and
    /// edited.
    /// </summary>
    public enum ExpressionKind
    {
        Ocl,
        OclPs,
        ActionLanguage,
        DiagramOcl,
        PlatformSpecificOcl,
        Expression,
        Selection,
        OclBoolExpForParameterizedSelection
    }
}
