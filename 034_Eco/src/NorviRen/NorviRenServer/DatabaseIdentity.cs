/*
 * Enumerates database identities with explicit values, Unknown being zero.
 */
namespace NorviRen.NorviRenServer
{
	public enum DatabaseIdentity
	{
		Unknown=0,
		Admin=1,
		A0=2,
		A1=3,
		A2=4
	}
}
