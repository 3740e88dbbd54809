using System;

namespace Eco.Handles
{
	/// <summary>
	/// Delegate of this type is used in notifying that there are still events scheduled for displaying on 
	/// the EcoSpaceHandle's displayQueue.
	/// </summary>
	public delegate void DisplayQueueNotEmptyEventHandler();
}
