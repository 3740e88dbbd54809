/*
 * Generic user contract: a read-only key and a settable user name.
 */
namespace NorviRen.ASPNETIdentity
{
	public interface IUser<out TKey>
	{
		TKey Id { get; }
		string UserName { get; set; }
	}
}
