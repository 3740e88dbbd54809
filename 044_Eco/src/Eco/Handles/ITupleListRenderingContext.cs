using Eco.ObjectRepresentation;

namespace Eco.Handles
{
    /// <summary>
    /// The owner of a rendered list: it gives the element whose items are listed and renders
    /// each of them as a tuple.
    /// </summary>
    public interface ITupleListRenderingContext : ITupleRenderingContext, ISubscribableElementProvider
    {
        object GetRenderedTupleForElement(IElement element);
    }
}
