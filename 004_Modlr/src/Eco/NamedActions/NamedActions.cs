/*
 * Declares callback signatures for named object actions and for hint-and-result notifications.
 */
namespace Eco.NamedActions
{
  public delegate void NameObjectActionCallback (NamedObjectAction n);


  public delegate void OnNotifyAboutHintAndResult(NotifyAboutHintAndResultArgs x);



}
