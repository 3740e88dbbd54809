/*
 * A rendering context for a tuple that adds its descriptor, an out-of-date signal and two flags.
 */
namespace Eco.Handles
{
    public interface ITupleRenderingContext :IRenderingContext
    {
        RenderedTupleDescriptor TupleDescriptor { get; }

        void PartOutOfDate();

        bool OwnerEnabled { get; }

        bool AddDefaultProperties { get; }
    }
}
