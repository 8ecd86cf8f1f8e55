/*
 * Gives the opposite of NumberToBooleanConverter: true for ints of zero or less and for any
 * non-int value.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class NumberToBooleanNegateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is int val ? val > 0 : false);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back always yields 0 whatever the bound bool.
            return 0;
        }
    }
}
