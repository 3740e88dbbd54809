namespace Eco.Persistence
{
	/// <summary>
	/// What a compound mapping is built for: creating the database schema (no live database is read),
	/// or running against existing databases.
	/// </summary>
	public enum CreateMappingMode
	{
		CreateDb,
		Run
	}
}
