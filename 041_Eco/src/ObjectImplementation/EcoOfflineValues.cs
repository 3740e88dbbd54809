namespace Eco.ObjectImplementation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Eco.ObjectRepresentation;

    /// <summary>
    /// The content of a generated object that was created with its parameterless constructor and
    /// so is in no object space: the member values are kept here in memory, by loopback index.
    /// A member never set reads as the default of its type; a multi link reads as an empty list
    /// of its own, kept from then on.
    /// </summary>
    public class EcoOfflineValues : IContent
    {
        private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();
        private bool m_LoopbackAssigned;

        public event PropertyChangedEventHandler PropertyChanged;

        public object get_MemberByIndex(int index)
        {
            CheckIndex(index);
            object value;
            m_Values.TryGetValue(index, out value);
            return value;
        }

        /// <summary>
        /// Stores the value. The member name is not known here, so a change is announced as a
        /// change of the whole object (PropertyChanged with a null name).
        /// </summary>
        public void set_MemberByIndex(int index, object value)
        {
            if (Store(index, value))
                OnPropertyChanged(null);
        }

        /// <summary>
        /// The stored value; for a member with no value, the default of type: a new empty list for
        /// an IEcoList&lt;T&gt;, default(T) for other value types, null for the rest.
        /// </summary>
        public object get_MemberByIndex_OfflineAware(int index, Type type)
        {
            object value = get_MemberByIndex(index);
            if (value != null || type == null)
                return value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEcoList<>))
            {
                value = Activator.CreateInstance(typeof(OfflineList<>).MakeGenericType(type.GetGenericArguments()));
                m_Values[index] = value;
                return value;
            }
            if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
                return Activator.CreateInstance(type);
            return null;
        }

        public void set_MemberByIndex_OfflineAware(int index, object value, string memberName)
        {
            if (Store(index, value))
                OnPropertyChanged(memberName);
        }

        /// <summary>Null: an offline object has no representation in an object space.</summary>
        public IObjectInstance AsIObject()
        {
            return null;
        }

        public void LoopbackValid()
        {
            m_LoopbackAssigned = true;
        }

        public void AssertLoopbackUnassigned()
        {
            if (m_LoopbackAssigned)
                throw new InvalidOperationException("The content already belongs to an object");
        }

        /// <summary>Stores the value and tells whether it differs from the one it replaces.</summary>
        private bool Store(int index, object value)
        {
            object oldValue = get_MemberByIndex(index);
            m_Values[index] = value;
            return !Equals(oldValue, value);
        }

        private static void CheckIndex(int index)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index");
        }

        private void OnPropertyChanged(string memberName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(memberName));
        }

        /// <summary>
        /// A multi link of an offline object: an ordinary list, with no object list behind it.
        /// </summary>
        private sealed class OfflineList<T> : Collection<T>, IEcoList<T>
        {
            public IObjectList AsIObjectList
            {
                get { throw new InvalidOperationException("The list belongs to an object that is in no object space"); }
            }
        }
    }
}
