namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// Marks the type that holds the members of a constraint's result row (Broken, Name,
    /// Description, ErrorLevel); its members are not fetched from the database.
    /// </summary>
    public interface IConstraintInstanceType
    {
    }
}
