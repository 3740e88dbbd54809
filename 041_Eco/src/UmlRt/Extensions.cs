/*
 * Sorts a classifier's ObjectType into decimal, numeric or date/time groups, unwrapping
 * Nullable<T> first; a null ObjectType always yields false.
 */
using System;
using System.Numerics;

namespace Eco.UmlRt
{
    public static class Extensions
    {
        public static bool IsDecimalNumberType(this IClassifier classifier)
        {
            if (classifier.ObjectType == null)
                return false;

            // GetUnderlyingType returns null for non-nullable types, so double? becomes double
            // while plain decimal passes through unchanged.
            var type = Nullable.GetUnderlyingType(classifier.ObjectType) ?? classifier.ObjectType;
            return type == typeof(Single) || type == typeof(Double) || type == typeof(Decimal);
        }

        public static bool IsNumberType(this IClassifier classifier)
        {
            if (classifier.ObjectType == null)
                return false;

            // Single, Double and Decimal count as numbers too; Byte, UInt32 and other unlisted
            // integer types return false.
            if (IsDecimalNumberType(classifier))
                return true;

            var type = Nullable.GetUnderlyingType(classifier.ObjectType) ?? classifier.ObjectType;
            return type == typeof(Int32) || type == typeof(Int16) || type == typeof(Int64);
        }
        
        public static bool IsDateTimeOrTimeSpanType(this IClassifier classifier)
        {
            if (classifier.ObjectType == null)
                return false;
            
            var type = Nullable.GetUnderlyingType(classifier.ObjectType) ?? classifier.ObjectType;
            return type == typeof(DateTime) || type == typeof(TimeSpan);
        }
    }
}
