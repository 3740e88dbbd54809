namespace Eco.Handles
{
    /// <summary>
    /// A column definition of a rendered tuple.
    /// </summary>
    public interface IColumn
    {
        string Name { get; }
        string Expression { get; }
        string NullElementRepresentation { get; }
        string TypeName { get; }
        string NestingName { get; }
        bool IsReadOnly { get; }
        bool AsExternalId { get; }
        /// <summary>True when the value is given by derive events rather than by Expression.</summary>
        bool IsEventDerived { get; }
        /// <summary>True when the value is shown as a nested list, using the nesting NestingName.</summary>
        bool IsNested { get; }
    }
}
