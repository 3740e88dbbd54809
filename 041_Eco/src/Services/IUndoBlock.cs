/*
 * Describes a named, COM-visible block that reports whether it holds changes, lists its changed
 * objects and accepts ISubscriber registrations.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using System.Runtime.InteropServices;

namespace Eco.Services
{
    [Guid("C095A4AE-15AD-4202-A549-C7E45C5CC634")]
    [ComVisible(true)]
    public interface IUndoBlock
	{
		string Name { get; }
		bool ContainsChanges { get; }
		IObjectList GetChangedObjects();
		void Subscribe(ISubscriber subscriber);
	}
}
