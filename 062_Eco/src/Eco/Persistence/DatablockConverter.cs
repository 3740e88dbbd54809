using System;
using System.Globalization;
using Eco.UmlRt;

namespace Eco.Persistence
{
	/// <summary>
	/// Converts attribute values to and from text the way a person reads and types them: dates
	/// without a time part when the time is midnight, numbers in the current culture.
	/// </summary>
	public static class DatablockConverter
	{
		public static string ConvertValueToStringReadableDates(ISimpleType type, object value)
		{
			if (value == null)
				return "";
			if (value is DateTime)
			{
				DateTime d = (DateTime)value;
				return d.TimeOfDay == TimeSpan.Zero ? d.ToString("d", CultureInfo.CurrentCulture) : d.ToString("g", CultureInfo.CurrentCulture);
			}
			if (value is IFormattable)
				return (value as IFormattable).ToString(null, CultureInfo.CurrentCulture);
			return value.ToString();
		}

		/// <summary>
		/// The value of type that the text stands for; empty text gives null. A null provider
		/// means the current culture.
		/// </summary>
		public static object ConvertValueFromString(Type type, string s, IFormatProvider provider)
		{
			if (string.IsNullOrEmpty(s))
				return null;
			provider = provider ?? CultureInfo.CurrentCulture;
			Type t = Nullable.GetUnderlyingType(type) ?? type;
			if (t == typeof(string))
				return s;
			if (t.IsEnum)
				return Enum.Parse(t, s, true);
			if (t == typeof(Guid))
				return new Guid(s);
			if (t == typeof(TimeSpan))
				return TimeSpan.Parse(s, provider);
			if (t == typeof(bool))
				return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("yes", StringComparison.OrdinalIgnoreCase);
			return Convert.ChangeType(s, t, provider);
		}
	}
}
