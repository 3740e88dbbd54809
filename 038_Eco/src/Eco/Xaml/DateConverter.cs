using System;
using System.Globalization;
using System.Windows.Data;

namespace Eco.Xaml
{
    /// <summary>
    /// A date attribute for a date picker or a formatted text: the date as it is (null stays
    /// null), or with the parameter "week" its week number; back, a date or a text read as one.
    /// </summary>
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime && "week".Equals(parameter))
                return culture.Calendar.GetWeekOfYear((DateTime)value, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday).ToString(culture);
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                DateTime d;
                if (string.IsNullOrWhiteSpace((string)value))
                    return null;
                return DateTime.TryParse((string)value, culture, DateTimeStyles.None, out d) ? d : Binding.DoNothing;
            }
            return value;
        }
    }
}
