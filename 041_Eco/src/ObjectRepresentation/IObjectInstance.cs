namespace Eco.ObjectRepresentation
{
    using Eco.Subscription;
    using Eco.UmlRt;

    /// <summary>
    /// An object of an object space, as opposed to a reference to one.
    /// </summary>
    public interface IObjectInstance : IObject
    {
        /// <summary>True for the instance that stands for "no object".</summary>
        bool IsNullInstance { get; }
        /// <summary>Null when the class has no state machine.</summary>
        IObjectStateMachine StateMachine { get; }
        /// <summary>Calls a method of the object by name.</summary>
        object Invoke(string methodName, params object[] parameters);
        object Invoke(IMethod method, IElement[] parameters);
        /// <summary>Calls a query method; the subscribers get the changes that can alter its result.</summary>
        object InvokeQuery(IMethod method, IElement[] parameters, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber);
    }
}
