namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class CountDownStoppedConverter : IValueConverter
    {
        /// <summary>
        /// True when no countdown runs: 90 is the idle value, the one CountDownToTextConverter
        /// shows as the send-code label.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int num && num == 90;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
