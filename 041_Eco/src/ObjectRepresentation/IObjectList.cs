namespace Eco.ObjectRepresentation
{
    using System.Collections.Generic;

    /// <summary>
    /// A collection of objects of one class. Enumerating it gives the object instances.
    /// </summary>
    public interface IObjectList : IElementCollection, IObjectContainer, IEnumerable<IObjectInstance>
    {
        new int Count { get; }
        new IObjectInstance this[int index] { get; set; }
        /// <summary>Reads an item without fetching it, so it may not be loaded yet.</summary>
        IObjectInstance InternalGet(int index);
        void Add(IObject value);
        /// <summary>Adds the object that a model object stands for.</summary>
        void Add(IEcoObject value);
        void Insert(int index, IObject value);
        void Remove(IObject value);
        bool Contains(IObject value);
        int IndexOf(IObject value);
        /// <summary>When true, deleted objects leave the list.</summary>
        bool RemoveDeletedObjects { get; set; }
        void EnsureIdsOnly();
        /// <summary>Loads all objects of the list.</summary>
        void EnsureObjects();
        /// <summary>Loads, for all objects of the list, the objects at the end of the named member.</summary>
        IObjectList EnsureRelatedObjects(string memberName);
    }
}
