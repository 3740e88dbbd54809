using Eco.ModelLayer;

namespace Modlr.Logic
{
    /// <summary>The readers and writers of the BLD model format, by element.</summary>
    public static class BoldReadWrite
    {
        static readonly Element_RW _elementRW = new Element_RW();

        /// <summary>The writer of the element: every model element is written alike (Element_RW).</summary>
        public static Element_RW GetWriterForObject(ModelElement element)
        {
            return _elementRW;
        }
    }
}
