namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class DateTimeToStringConverter : IValueConverter
    {
        /// <summary>
        /// A day heading for the comment and chat groups, whose key is the day: today and
        /// yesterday by name, other days as their date.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime day))
            {
                return value;
            }

            if (day.Date == DateTime.Today)
            {
                return Language.Today;
            }

            return day.Date == DateTime.Today.AddDays(-1) ? Language.Yesterday : day.ToString("yyyy-MM-dd", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
