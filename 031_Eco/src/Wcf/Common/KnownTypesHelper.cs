using System;
using System.Collections.Generic;
using Eco.DataRepresentation;
using Eco.ObjectRepresentation;
using System.Reflection;

namespace Eco.Wcf.Common
{
    /// <summary>
    /// Helper class for maintaining list of known types used in WCF serialization process.
    /// </summary>
    public static class KnownTypesHelper
    {
        /// <summary>
        /// Shared by every service and client in the process and not synchronized, so changes while
        /// GetKnownTypes runs can fail.
        /// </summary>
        static List<Type> _additionalTypes = new List<Type>();

        /// <summary>
        /// List of additionan types, that are added automatically to the list of known types.
        /// </summary>
        public static List<Type> AdditionalTypes
        {
            get { return _additionalTypes; }
        }

        /// <summary>
        /// This method is linked to wcf services and client upon creation and it 
        /// returns list of types that are need to be communicated (known in serialization process)
        /// </summary>
        public static IEnumerable<Type> GetKnownTypes(ICustomAttributeProvider provider)
        {
            // A new list is built on each call, so what callers do to the returned list never
            // changes AdditionalTypes.
            List<Type> knownTypes = new List<Type>();
            knownTypes.Add(typeof(MultiAssociationEnd));
            knownTypes.Add(typeof(SingleAssociationEnd));
            knownTypes.Add(typeof(IndirectMultiAssociationEnd));
            knownTypes.Add(typeof(IndirectSingleAssociationEnd));
            knownTypes.Add(typeof(ObjectContents.NullValue));
            knownTypes.Add(typeof(DefaultId));
            knownTypes.Add(typeof(InternalObjectId));
            knownTypes.Add(typeof(TimestampedDefaultId));
            knownTypes.Add(typeof(DynamicEnumString));
            // Added types come after the built-in ones and are not checked for duplicates;
            // register them before services or clients are created.
            foreach(Type t in AdditionalTypes)
                knownTypes.Add(t);

            return knownTypes;
        }

    }
}
