namespace Eco.Persistence
{
    /// <summary>
    /// Description of the tables of one database, handed to IKeyMapper.InitializePSDescriptions so
    /// a key mapper can add the tables and columns it needs itself.
    /// </summary>
    public interface IDatabaseDefinition
    {
    }
}
