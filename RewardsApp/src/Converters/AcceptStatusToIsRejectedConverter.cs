/*
 * Maps an acceptance status string to true only when it equals the rejected status, for one-way
 * bindings.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class AcceptStatusToIsRejectedConverter : IValueConverter
    {
        /// <summary>
        /// True when the publisher has turned the taker down.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value as string turns null or any non-string value into null; the == comparison on
            // strings is ordinal and case-sensitive.
            return value as string == Constants.AcceptionStatus_Rejected;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null: this converter only works from source to target.
            return default;
        }
    }
}
