using System;
using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// The simple types of a type system, looked up by name or by their .NET type.
    /// </summary>
    public sealed class SimpleTypeCollection : ModelElementCollectionBaseY<ISimpleType>, IClassifierCollection
    {
        private readonly Dictionary<Type, ISimpleType> m_TypeDictionary = new Dictionary<Type, ISimpleType>();

        /// <summary>
        /// A second simple type for the same .NET type throws ArgumentException.
        /// </summary>
        public override void Add(ISimpleType item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (item.ObjectType != null && m_TypeDictionary.ContainsKey(item.ObjectType))
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Simple type for {0} already defined", item.ObjectType.FullName), "item");
            base.Add(item);
            if (item.ObjectType != null)
                m_TypeDictionary.Add(item.ObjectType, item);
        }

        /// <summary>
        /// The simple type for a .NET type, or null.
        /// </summary>
        public ISimpleType this[Type type]
        {
            get
            {
                ISimpleType result;
                if (type == null)
                    return null;
                m_TypeDictionary.TryGetValue(type, out result);
                return result;
            }
        }

        #region IClassifierCollection Members

        IClassifier IClassifierCollection.GetItemByName(string name)
        {
            return GetItemByName(name);
        }

        IClassifier IClassifierCollection.this[int index]
        {
            get { return this[index]; }
        }

        #endregion
    }
}
