/*
 * Callback signature that receives one string message about a change.
 */
namespace Eco.Cache
{
  public delegate void ChangeDelegate(string message);
}
