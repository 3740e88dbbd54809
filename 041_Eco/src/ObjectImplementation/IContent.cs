namespace Eco.ObjectImplementation
{
    using System;
    using System.ComponentModel;
    using Eco.ObjectRepresentation;

    /// <summary>
    /// Holds the member values of a generated object (field eco_Content), by loopback index. The
    /// _OfflineAware variants also work while the object is in no object space: the type gives
    /// the default value and the member name the PropertyChanged notification.
    /// </summary>
    public interface IContent : INotifyPropertyChanged
    {
        object get_MemberByIndex(int index);
        void set_MemberByIndex(int index, object value);
        object get_MemberByIndex_OfflineAware(int index, Type type);
        void set_MemberByIndex_OfflineAware(int index, object value, string memberName);
        /// <summary>The object in its object space; null while offline.</summary>
        IObjectInstance AsIObject();
        /// <summary>Called by the object once its content is set, to say it is ready.</summary>
        void LoopbackValid();
        /// <summary>Throws when the content already belongs to an object.</summary>
        void AssertLoopbackUnassigned();
    }
}
