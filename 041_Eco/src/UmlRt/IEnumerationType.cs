namespace Eco.UmlRt
{
    /// <summary>
    /// A simple type with a fixed set of literals.
    /// </summary>
    public interface IEnumerationType : ISimpleType
    {
        IEnumerationLiteralCollection Literals { get; }
    }
}
