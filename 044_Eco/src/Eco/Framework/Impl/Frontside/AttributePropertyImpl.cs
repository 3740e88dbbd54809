/*
 * Reads and writes one attribute of an object through the cache and the frontside policy. A read
 * subscribes, then returns the derived value or the fetched current value from the cache. A write
 * sends a reverse-derived attribute to the owner's set_ method, and otherwise checks writability,
 * converts the value and stores it.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// An attribute of an object representation.
    /// </summary>
    public sealed class AttributePropertyImpl : PropertyImpl
    {
        internal AttributePropertyImpl(ObjectContentImpl owner, IStructuralFeature feature) : base(owner, feature)
        {
        }

        public override object AsObject
        {
            get
            {
                AutoSubscribe();
                if (StructuralFeature.IsDerived)
                    return DerivedValue();
                // EnsureFetched runs before GetCurrentValue so the value read is the loaded one.
                Policy.EnsureFetched(Locator, StructuralFeature);
                return Cache.GetCurrentValue(Locator, StructuralFeature);
            }
            set
            {
                // A reverse-derived attribute is set by calling the owner's set_<Name> method, and
                // this path skips both CheckWritable and Convert.
                if (StructuralFeature.IsDerived && StructuralFeature.IsReverseDerived)
                {
                    OwnerObject.Invoke("set_" + StructuralFeature.Name, value);
                    return;
                }
                CheckWritable();
                Cache.SetCurrentValue(Locator, StructuralFeature, Convert(value));
            }
        }

        /// <summary>
        /// Converts the value to the .NET type of the attribute and checks null and string length.
        /// </summary>
        private object Convert(object value)
        {
            IAttribute attribute = StructuralFeature as IAttribute;
            Type type = StructuralFeature.Type_ == null ? null : StructuralFeature.Type_.ObjectType;
            if (value == null)
            {
                // Null is refused only for a non-nullable value type whose attribute disallows
                // null, such as an int attribute; int? and string attributes take null.
                if (attribute != null && type != null && type.IsValueType && Nullable.GetUnderlyingType(type) == null && !attribute.AllowNull)
                    throw new ArgumentNullException("value", StructuralFeature.Name + " does not allow null");
                return null;
            }
            if (type != null && !type.IsInstanceOfType(value))
            {
                // Only values of the wrong type are converted. For an int? attribute the target is
                // int, so "5" becomes 5 through ChangeType. An enum takes a name or an underlying
                // number. Other types pass through unchanged.
                Type target = Nullable.GetUnderlyingType(type) ?? type;
                if (target.IsEnum)
                    value = value is string ? Enum.Parse(target, (string)value) : Enum.ToObject(target, value);
                else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                    value = System.Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
            }
            string s = value as string;
            // A Length of 0 means no limit; with Length 10 and EnforceStringLength set, a
            // 12-character string throws.
            if (s != null && attribute != null && Policy.EnforceStringLength && attribute.Length > 0 && s.Length > attribute.Length)
                throw new ArgumentException(StructuralFeature.Name + " allows at most " + attribute.Length + " characters", "value");
            return value;
        }
    }
}
