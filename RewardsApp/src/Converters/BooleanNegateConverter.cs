/*
 * Inverts a bound bool in one direction only; ConvertBack returns null.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class BooleanNegateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-bool input, including null, yields false, since default here takes the bool type
            // of the other branch.
            return value is bool val ? !val : default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
