namespace Eco.ObjectRepresentation
{
    using System.Collections;
    using Eco.UmlRt;

    /// <summary>
    /// An element holding a collection of elements (bag, set, sequence or ordered set).
    /// </summary>
    public interface IElementCollection : IElement, ICollection
    {
        ICollectionType UmlCollectionType { get; }
        IElement this[int index] { get; set; }
        void Add(IElement value);
        void Insert(int index, IElement value);
        void RemoveAt(int index);
        void Clear();
        int IndexOf(IElement value);
        bool SupportsAddNew { get; }
        /// <summary>Creates a new element of the element type and adds it.</summary>
        IElement AddNew();
        /// <summary>Makes sure the elements between the two indexes are loaded.</summary>
        void EnsureRange(int fromIndex, int toIndex);
    }
}
