/*
 * Static helpers that turn model text into boxed typed values for parameter setters, and compare
 * values loaded from columns with in-memory ones. Every ConvertStringTo method except the Boolean
 * one maps null or empty text to null. Apart from ConvertStringToChar, they parse the rest with
 * framework Parse calls, so malformed text throws the framework's FormatException or
 * OverflowException. The equality helpers treat two nulls as equal and a single null as unequal.
 */
namespace Eco.Persistence.Default
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Eco.Persistence.Configuration;

	[SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
	public sealed class MappingUtils
	{
		/// <summary>
		/// The private constructor blocks instantiation, since every member is static.
		/// </summary>
		private MappingUtils() {}

		public static object ConvertStringToInt64(string value) 
		{
			if (value == null || value.Length == 0)
				return null;
			return Int64.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		public static object ConvertStringToBoolean(string value) 
		{
			// Only "0" and the exact text "False" give false. Null, the empty string and lowercase
			// "false" all give true.
			if ((value == "0") || (value == false.ToString(CultureInfo.InvariantCulture)))
				return false;
			return true;
		}

		public static object ConvertStringToInt32(string value) 
		{
			if (value == null || value.Length == 0)
				return null;
			// With no NumberStyles argument this uses Integer style, so it accepts the same text
			// as the other integer parsers.
			return Int32.Parse(value, CultureInfo.InvariantCulture);
		}

		public static object ConvertStringToInt16(string value) 
		{
			if (value == null || value.Length == 0) 
				return null;
			return Int16.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		public static object ConvertStringToByte(string value) 
		{
			if (value == null || value.Length == 0) 
				return null;
			return Byte.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		public static object ConvertStringToSByte(string value) 
		{
			if (value == null || value.Length == 0) 
				return null;
			return SByte.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}
            
		public static object ConvertStringToChar(String value) 
		{
			if (value == null || value.Length == 0) 
				return null;
			// Only the first character is kept, so "abc" becomes 'a'.
			char aChar = value[0];
			return aChar; 
		}

		public static object ConvertStringToDouble(string value) 
		{
			if (value == null || value.Length == 0) 
				return null;
			return Double.Parse(value, CultureInfo.InvariantCulture);
		}

		public static object ConvertStringToSingle(string value) 
		{
			if (value == null || value.Length == 0) 
				return null;
			return Single.Parse(value, CultureInfo.InvariantCulture);
		}

		public static object ConvertStringToDecimal(string value) 
		{
			if (value == null || value.Length == 0) 
				return null;
			// The result is a decimal, parsed with the invariant culture.
			return Decimal.Parse(value, CultureInfo.InvariantCulture);
		}

		public static object ConvertStringToDateTime(string value) 
		{
			if (value == null || value.Length == 0)
				return null;
			return DateTime.Parse(value, CultureInfo.InvariantCulture);
		}
		public static object ConvertStringToTimespan(string value)
		{
			if (value == null || value.Length == 0)
				return null;
			// Unlike the other parsers, no culture is passed here.
			return TimeSpan.Parse(value);
		}
		

		/// <summary>
		/// Both array comparisons delegate to EcoSupport.
		/// </summary>
		public static bool CharArraysAreEqual(object value, object columnValue) 
		{
			return Eco.Support.EcoSupport.CharArraysAreEqual(value, columnValue); 
		}

		public static bool ByteArraysAreEqual(object value, object columnValue) 
		{
			return Eco.Support.EcoSupport.ByteArraysAreEqual(value, columnValue); 
		}

		public static bool DateTimeIsEqual(object value, object columnValue) 
		{ 
			if (value == null)
				return (columnValue == null);
			if (columnValue == null)
				return false;
			// Both arguments must be boxed DateTime, or the casts throw InvalidCastException. The
			// absolute difference must be strictly under two seconds: 10:00:00.000 against
			// 10:00:01.999 counts as equal, while 10:00:02.000 does not.
			TimeSpan dif = ((DateTime)columnValue).Subtract((DateTime)value);
			if (dif.Ticks < 0)
				dif = dif.Negate();
			return dif < new TimeSpan(0, 0, 2); // väljs godtyckligt som 2 sek för att tillåta avrundningsfel vid tex IBM Db2!
		}

		public static bool TimeSpanIsEqual(object value, object columnValue) 
		{ 
			if (value == null)
				return (columnValue == null);
			if (columnValue == null)
				return false;
			// This uses the same two-second absolute tolerance as DateTimeIsEqual, applied to
			// boxed TimeSpan values.
			TimeSpan dif = ((TimeSpan)columnValue).Subtract((TimeSpan)value);
			if (dif.Ticks < 0)
				dif = dif.Negate();
			return dif < new TimeSpan(0, 0, 2); // väljs godtyckligt som 2 sek för att tillåta avrundningsfel vid tex IBM Db2!
		}
	}
}
