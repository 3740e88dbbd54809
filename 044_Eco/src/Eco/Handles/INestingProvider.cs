namespace Eco.Handles
{
    /// <summary>
    /// Finds nestings by name.
    /// </summary>
    public interface INestingProvider
    {
        /// <summary>The nesting with the name, or null.</summary>
        INesting this[string name] { get; }
    }
}
