namespace Eco.ObjectRepresentation
{
    using Eco.Subscription;
    using Eco.UmlRt;

    /// <summary>
    /// A named variable that expressions can use.
    /// </summary>
    public interface IExternalVariable
    {
        string Name { get; }
        IElement Element { get; }
        /// <summary>The type the variable is declared with, known without a value.</summary>
        IClassifier StaticUmlType { get; }
        /// <summary>The subscriber is told when the variable gets another element.</summary>
        void Subscribe(ISubscriber subscriber);
    }
}
