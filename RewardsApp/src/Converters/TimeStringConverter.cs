/*
 * A binding converter that reformats a date-time string for display, with or without seconds.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Converters
{
    [Preserve(AllMembers = true)]
    public class TimeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (null != value)
            {
                if (value is string text)
                {
                    // Parse uses the current culture and throws on text it cannot read as a date.
                    var dateTime = DateTime.Parse(text);
                    return (null != parameter && parameter is string format && string.Equals(format, "noseconds"))
                        ? dateTime.ToString("yyyy-MM-dd HH:mm", culture) : dateTime.ToString("yyyy-MM-dd HH:mm:ss", culture);
                }
            }

            // Null and non-string values pass through unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
