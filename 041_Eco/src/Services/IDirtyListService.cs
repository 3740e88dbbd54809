using System;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Subscription;
using System.Runtime.InteropServices;

namespace Eco.Services
{
	/// <summary>
	/// Interface used to get all objects that have been created or changed but not yet written to the databse.
	/// </summary>
	[ComVisible(true)]
	[Guid("3C8B7CC2-B8B5-45BA-B7CE-A0CE7FDD9718")]
	public interface IDirtyListService
	{
		/// <summary>
		/// Objects created or changed but not yet saved.
		/// </summary>
		IObjectList AllDirtyObjects();
        bool HasDirtyObjects();
	    /// <summary>
	    /// The subscriber is notified when the dirty list changes.
	    /// </summary>
	    void Subscribe(ISubscriber subscriber);
		event EventHandler DirtyListChanged;
	}
}
