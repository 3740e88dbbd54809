namespace Eco.ObjectImplementation
{
    using System.ComponentModel;
    using Eco.ObjectRepresentation;

    /// <summary>
    /// Implemented by generated classes: gives the content that holds the object's values. A
    /// class that names only ILoopBack3 is thereby also an IObjectProvider, an IEcoObject and an
    /// INotifyPropertyChanged.
    /// </summary>
    public interface ILoopBack3 : ILoopBack2, IObjectProvider, IEcoObject, INotifyPropertyChanged
    {
        IContent GetContent();
    }
}
