namespace Eco.UmlRt
{
    /// <summary>
    /// One literal of an enumeration type.
    /// </summary>
    public interface IEnumerationLiteral : IModelElement
    {
        /// <summary>The value of the literal, as an instance of the enumeration's object type.</summary>
        object EnumValue { get; }
    }
}
