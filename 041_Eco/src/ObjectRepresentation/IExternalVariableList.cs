namespace Eco.ObjectRepresentation
{
    using System.Collections.Generic;
    using Eco.Subscription;

    /// <summary>
    /// The variables that an expression is evaluated with.
    /// </summary>
    public interface IExternalVariableList
    {
        int Count { get; }
        IExternalVariable this[int index] { get; }
        /// <summary>The variable with that name, or null.</summary>
        IExternalVariable this[string name] { get; }
        /// <summary>Enumerates the IExternalVariables.</summary>
        IEnumerator<IExternalVariable> GetEnumerator();
        /// <summary>The subscriber is told when variables are added or removed.</summary>
        void Subscribe(ISubscriber subscriber);
    }
}
