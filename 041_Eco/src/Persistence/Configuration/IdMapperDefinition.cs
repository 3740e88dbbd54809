namespace Eco.Persistence.Configuration
{
	/// <summary>
	/// Definition of an Id mapper used by <see cref="SqlDatabaseConfig"/>.
	/// </summary>
	public class IdMapperDefinition:KeyMapperDefinition
  {
    /// <summary>
    /// Needed for designer instantiation; it adds nothing to KeyMapperDefinition.
    /// </summary>
    public IdMapperDefinition()
    {
    }

  }
}
