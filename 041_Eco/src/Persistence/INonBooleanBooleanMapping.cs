namespace Eco.Persistence {
    /// <summary>
    /// Marker attached to OCLNonBoolean mappings to remind about detecting type as boolean (converting only 1 to true in that case)
    /// </summary>
    public interface INonBooleanBooleanMapping {
        /// <summary>
        /// Only a column value equal to this string reads as true when the type is detected as
        /// boolean.
        /// </summary>
        string TrueString { get; }
    }
}
