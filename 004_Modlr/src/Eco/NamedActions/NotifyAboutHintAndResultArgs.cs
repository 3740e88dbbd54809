namespace Eco.NamedActions
{
	/// <summary>
	/// Told to listeners of a NamedObjectActionCollection after an action has run: the action, the
	/// object it ran on and what it left in ResultFromAction.
	/// </summary>
	public class NotifyAboutHintAndResultArgs
	{
		public NamedObjectAction Action;
		public object ObjectActedOn;
		public object Result;

		public NotifyAboutHintAndResultArgs(NamedObjectAction action, object objectActedOn, object result)
		{
			Action = action;
			ObjectActedOn = objectActedOn;
			Result = result;
		}
	}
}
