using System;

namespace Eco.NamedActions
{
	/// <summary>
	/// Thrown by an action that stops on the user's answer: NamedObjectAction.Perform rolls its
	/// transaction back without showing an error.
	/// </summary>
	public class OperationAbortedException : Exception
	{
		public OperationAbortedException() : base("Operation aborted")
		{
		}
	}
}
