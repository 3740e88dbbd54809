using Eco.ObjectRepresentation;

namespace Eco.Handles
{
    public interface ITuplePropertyRenderingContext :IRenderingContext, IElementProvider
    {
        /// <summary>
        /// the  tuple is in cache so the tuple could be renewed
        /// </summary>
        void PropertyOutOfDate(string name);

        /// <summary>
        /// Tells a tuple that is only a test tuple apart from one holding real data.
        /// </summary>
        bool IsTestTuple { get; }

        void SignalPropertyChanged(string name);

        bool OwnerEnabled { get; }

        /// <summary>
        /// Controls whether the default properties are added to the rendered tuple.
        /// </summary>
        bool AddDefaultProperties { get; }
    }
}
