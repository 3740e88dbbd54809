using Eco.Persistence.Connection;

namespace Eco.Persistence.Impl
{
/// <summary>
/// Runtime state for one database during a persistence operation.
/// </summary>
public class TDatabaseRT
{
	#region Fields
	public IDatabase Database;
	/// <summary>
	/// CurrentTimeStamp set to -1 tells TBoldTimeStampMember to increment each object's own
	/// timestamp instead of using this value.
	/// </summary>
	public int CurrentTimeStamp = -1;
	public string Name = string.Empty;
	#endregion
}
}
