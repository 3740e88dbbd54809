namespace NorviRen.ASPNETIdentity
{
	/// <summary>
	/// A user whose key is a string.
	/// </summary>
	public interface IUser : IUser<string>
	{
	}
}
