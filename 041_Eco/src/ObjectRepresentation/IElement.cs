namespace Eco.ObjectRepresentation
{
    using System;
    using System.Collections.Generic;
    using Eco.Subscription;
    using Eco.UmlRt;

    /// <summary>
    /// A value in an object space: an object, a member of an object, a collection or a primitive,
    /// typed by its UmlType.
    /// </summary>
    public interface IElement
    {
        /// <summary>The value as a plain .NET object; the setter assigns it when the element is not read-only.</summary>
        object AsObject { get; set; }
        IClassifier UmlType { get; }
        ContentType ContentType { get; }
        /// <summary>True when the value can change over time (it is not a constant).</summary>
        bool Mutable { get; }
        bool ReadOnly { get; }
        IEcoServiceProvider ServiceProvider { get; }
        T GetValue<T>();
        void SetValue<T>(T value);
        /// <summary>The values of a collection element, each converted to T.</summary>
        IList<T> GetAsIList<T>();
        IElementCollection GetAsCollection();
        /// <summary>A copy of the value, as a constant when readOnly is true, else as a variable.</summary>
        IElement CloneValue(bool readOnly);
        bool IsEqual(IElement element);
        /// <summary>A hash code consistent with IsEqual.</summary>
        int GetIsEqualHashCode();
        /// <summary>Gives this element the value of another element.</summary>
        void Assign(IElement element);
        void SubscribeToValue(ISubscriber subscriber);
        event EventHandler ValueChanged;
    }
}
