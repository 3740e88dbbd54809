using System;
using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// A simple type for a .NET value type, string or array that is not an enum. Besides the
    /// conversions of SimpleType it has conversions used only when a value is assigned to a member
    /// of another type.
    /// </summary>
    public sealed class PrimitiveType : SimpleType, IPrimitiveType
    {
        private readonly Dictionary<IClassifier, ITypeConverter> m_AssignConverters = new Dictionary<IClassifier, ITypeConverter>(ModelElementSameHash.ClasssifierEqualityComparer);

        public PrimitiveType(string name, Type objectType, IEcoTypeSystem typeSystem, object defaultContent)
            : base(name, objectType, typeSystem, defaultContent)
        {
        }

        public override ClassifierType ClassifierType
        {
            get { return ClassifierType.Primitive; }
        }

        /// <summary>
        /// A second registration for the same target type replaces the first.
        /// </summary>
        public void AddAssignConversion(IClassifier toType, ITypeConverter converter)
        {
            if (toType == null)
                throw new ArgumentNullException("toType");
            if (converter == null)
                throw new ArgumentNullException("converter");
            m_AssignConverters[toType] = converter;
        }

        /// <summary>
        /// Uses the assign conversion registered for toType (or for T when toType is T?); without
        /// one the value is converted as by ConvertAsObject.
        /// </summary>
        public object AssignConvertAsObject(object value, IClassifier toType)
        {
            if (toType == null)
                throw new ArgumentNullException("toType");
            if (value == null)
                return null;
            if (toType.IsSame(this))
                return value;
            ITypeConverter converter;
            if (m_AssignConverters.TryGetValue(toType, out converter))
                return converter.Convert(value);
            if (UmlRtSupport.IsNullable(toType.ObjectType))
            {
                IClassifier underlying = TypeSystem.GetClassifierByType(UmlRtSupport.GetNullableParameterType(toType.ObjectType));
                if (underlying != null && m_AssignConverters.TryGetValue(underlying, out converter))
                    return converter.Convert(value);
            }
            return ConvertAsObject(value, toType);
        }
    }
}
