/*
 * Fetches, once per type system, the simple types for the .NET numeric types, bool, char, string,
 * byte arrays, DateTime, TimeSpan, Guid and ViewModelReferenceType. It also fetches the
 * OclSortDirection and ErrorLevel enumerations, and creates a null class and a collection type
 * with no element type. All of these are obtained in the constructor and kept in readonly fields,
 * so each property returns the same instance for the life of the object. Only RootClassType goes
 * back to the type system on every call.
 */
using System;
using Eco.Ocl.Support;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// The types every type system has. The simple types are created with the type system (named
    /// by their .NET full names, such as "System.Int32") so they can be found by name and by type
    /// whether or not the model uses them.
    /// </summary>
    internal sealed class PredefinedTypes : IEcoPredefinedTypes
    {
        /// <summary>
        /// Kept only so that RootClassType can read the class list later; the other members do not
        /// use it after construction.
        /// </summary>
        private readonly EcoTypeSystem m_TypeSystem;
        private readonly IDataType m_Byte;
        private readonly IDataType m_Blob;
        private readonly IDataType m_SByte;
        private readonly IDataType m_Int16;
        private readonly IDataType m_UInt16;
        private readonly IDataType m_Int32;
        private readonly IDataType m_UInt32;
        private readonly IDataType m_Int64;
        private readonly IDataType m_UInt64;
        private readonly IDataType m_Single;
        private readonly IDataType m_Double;
        private readonly IDataType m_Boolean;
        private readonly IDataType m_Char;
        private readonly IDataType m_Decimal;
        private readonly IDataType m_String;
        private readonly IDataType m_DateTime;
        private readonly IDataType m_TimeSpan;
        private readonly IDataType m_Guid;
        private readonly IDataType m_ViewModelReference;
        private readonly IEnumerationType m_OclSortDirection;
        private readonly IEnumerationType m_ConstraintErrorLevel;
        private readonly IClass m_NullType;
        private readonly ICollectionType m_GenericCollectionType;

        /// <summary>
        /// A null type system fails at the first GetEnsuredSimpleType call with
        /// NullReferenceException, since nothing checks it before that call.
        /// </summary>
        public PredefinedTypes(EcoTypeSystem typeSystem)
        {
            m_TypeSystem = typeSystem;
            m_Byte = typeSystem.GetEnsuredSimpleType(typeof(byte));
            // byte[] gets its own simple type, separate from Byte, and is exposed as Blob.
            m_Blob = typeSystem.GetEnsuredSimpleType(typeof(byte[]));
            m_SByte = typeSystem.GetEnsuredSimpleType(typeof(sbyte));
            m_Int16 = typeSystem.GetEnsuredSimpleType(typeof(short));
            m_UInt16 = typeSystem.GetEnsuredSimpleType(typeof(ushort));
            m_Int32 = typeSystem.GetEnsuredSimpleType(typeof(int));
            m_UInt32 = typeSystem.GetEnsuredSimpleType(typeof(uint));
            m_Int64 = typeSystem.GetEnsuredSimpleType(typeof(long));
            m_UInt64 = typeSystem.GetEnsuredSimpleType(typeof(ulong));
            m_Single = typeSystem.GetEnsuredSimpleType(typeof(float));
            m_Double = typeSystem.GetEnsuredSimpleType(typeof(double));
            m_Boolean = typeSystem.GetEnsuredSimpleType(typeof(bool));
            m_Char = typeSystem.GetEnsuredSimpleType(typeof(char));
            m_Decimal = typeSystem.GetEnsuredSimpleType(typeof(decimal));
            m_String = typeSystem.GetEnsuredSimpleType(typeof(string));
            m_DateTime = typeSystem.GetEnsuredSimpleType(typeof(System.DateTime));
            m_TimeSpan = typeSystem.GetEnsuredSimpleType(typeof(System.TimeSpan));
            m_Guid = typeSystem.GetEnsuredSimpleType(typeof(System.Guid));
            // ViewModelReferenceType is fetched by its .NET type, the same way as the primitive
            // types.
            m_ViewModelReference = typeSystem.GetEnsuredSimpleType(typeof(ViewModelReferenceType));
            // The casts to IEnumerationType throw InvalidCastException if the simple type returned
            // for either enum is not an enumeration type.
            m_OclSortDirection = (IEnumerationType)typeSystem.GetEnsuredSimpleType(typeof(OclSortDirection));
            m_ConstraintErrorLevel = (IEnumerationType)typeSystem.GetEnsuredSimpleType(typeof(ErrorLevel));
            // A fresh NullType is created for each PredefinedTypes object and bound to this type
            // system, not shared across type systems.
            m_NullType = new NullType(typeSystem);
            // Element type null: a collection of any element, named "Collection()".
            m_GenericCollectionType = new CollectionTypeImpl(null, typeSystem);
        }

        public IDataType Byte { get { return m_Byte; } }
        public IDataType Blob { get { return m_Blob; } }
        public IDataType SByte { get { return m_SByte; } }
        public IDataType Int16 { get { return m_Int16; } }
        public IDataType UInt16 { get { return m_UInt16; } }
        public IDataType Int32 { get { return m_Int32; } }
        public IDataType UInt32 { get { return m_UInt32; } }
        public IDataType Int64 { get { return m_Int64; } }
        public IDataType UInt64 { get { return m_UInt64; } }
        public IDataType Single { get { return m_Single; } }
        public IDataType Double { get { return m_Double; } }
        public IDataType Boolean { get { return m_Boolean; } }
        public IDataType Char { get { return m_Char; } }
        public IDataType Decimal { get { return m_Decimal; } }
        public IDataType String_ { get { return m_String; } }
        public IDataType DateTime { get { return m_DateTime; } }
        public IDataType TimeSpan { get { return m_TimeSpan; } }
        public IDataType Guid { get { return m_Guid; } }
        public IDataType ViewModelReference { get { return m_ViewModelReference; } }
        public IEnumerationType OclSortDirection { get { return m_OclSortDirection; } }
        public IEnumerationType ConstraintErrorLevel { get { return m_ConstraintErrorLevel; } }

        /// <summary>
        /// The class of the null value; it conforms to every class of the type system.
        /// </summary>
        public IClass NullType { get { return m_NullType; } }

        /// <summary>
        /// The root of the class hierarchy, known once the type system is ecoified (before that
        /// this throws InvalidOperationException).
        /// </summary>
        public IClass RootClassType
        {
            // Index 0 is taken as the root, so this relies on AllClasses listing the root first.
            // The lookup runs on each call rather than in the constructor, so it sees the class
            // list as it stands when called.
            get { return m_TypeSystem.AllClasses[0]; }
        }

        public ICollectionType GenericCollectionType { get { return m_GenericCollectionType; } }
    }
}
