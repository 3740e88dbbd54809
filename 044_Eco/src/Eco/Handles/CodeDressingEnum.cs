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
        /// <summary>Not known yet: no type system is cached for the model's checksum.</summary>
        Transient,
    }
}
