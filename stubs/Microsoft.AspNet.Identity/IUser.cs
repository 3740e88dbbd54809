// Stand-in for Microsoft.AspNet.Identity.IUser (classic Identity 2, not served here): a user with a key and a name.
namespace Microsoft.AspNet.Identity
{
  public interface IUser<out TKey>
  {
    TKey Id { get; }
    string UserName { get; set; }
  }

  public interface IUser : IUser<string>
  {
  }
}
