namespace Eco.UmlRt
{
    /// <summary>
    /// A data type backed by a .NET value type, string or enum.
    /// </summary>
    public interface ISimpleType : IDataType
    {
        /// <summary>The value a new element of the type starts with.</summary>
        object DefaultContent { get; }
        /// <summary>Parses a value as written in the model (initial values and the like).</summary>
        object AsObjectFromString(string value);
    }
}
