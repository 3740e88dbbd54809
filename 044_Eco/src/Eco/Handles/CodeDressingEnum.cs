namespace Eco.Handles
{
    /// <summary>
    /// Reports whether generated code was found for an item, and whether that code still matches
    /// the model.
    /// </summary>
    public enum CodeDressingEnum
    {
        NoCodeDressing,
        CodeFoundButOutOfSync,
        CodeFoundAndDressed,
    }
}
