/*
 * Returns all instances of a class, or only those already loaded. The class can be given as a
 * model class, a .NET type, a class name or a generic type. Subscribers can register for instances
 * being added or removed. The remaining members unload a class, read its instances at a given
 * version and report whether all known instances are fetched.
 */
using Eco.ObjectImplementation;
using System;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Subscription;
using System.Runtime.InteropServices;

namespace Eco.Services
{
	/// <summary>
	/// Extentservice handling one ecospace.
	/// </summary>
	[ComVisible(true)]
	[Guid("D56C0231-09A1-4539-92FB-C01CB607B4BB")]
	public interface IExtentService
	{
        IObjectList AllInstances(IClass c);
	    /// <summary>
	    /// The Type-based overloads are hidden from COM, while the model-class and name overloads
	    /// stay visible.
	    /// </summary>
	    [ComVisible(false)]
        IObjectList AllInstances(Type t);
        IObjectList AllInstances(string className);

	    /// <summary>
	    /// The generic overloads return a typed IEcoList and accept only classes that implement
	    /// IEcoObject.
	    /// </summary>
	    IEcoList<T> AllInstances<T>() where T : class, IEcoObject;

        IObjectList AllLoadedInstances(IClass c);
	    [ComVisible(false)]
        IObjectList AllLoadedInstances(Type t);
	    IObjectList AllLoadedInstances(string className);
	    IEcoList<T> AllLoadedInstances<T>() where T : class, IEcoObject;

        void SubscribeToObjectAdded(ISubscriber subscriber,IClass c);
        [ComVisible(false)]
        void SubscribeToObjectAdded(ISubscriber subscriber,Type t);
        void SubscribeToObjectAdded(ISubscriber subscriber, string className);

        void SubscribeToObjectRemoved(ISubscriber subscriber, IClass c);
        [ComVisible(false)]
        void SubscribeToObjectRemoved(ISubscriber subscriber, Type t);
        void SubscribeToObjectRemoved(ISubscriber subscriber,string className);
       
		void Unload(IClass c);
        IObjectList AllInstancesAtTime(IClass c, int version);
	    bool IsAllKnownFetched(IClass c);
    }
}
