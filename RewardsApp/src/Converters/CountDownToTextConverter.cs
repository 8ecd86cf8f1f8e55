/*
 * Formats a countdown number as wait text, showing the send-code label instead when the value is
 * exactly 90.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class CountDownToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int num))
            {
                // Non-int values give default, here null.
                return default;
            }

            if (num == 90)
            {
                return Language.VerificationCodeSend;
            }

            // E.g. 45 gives CountDownWait, then 45, then CountDownSeconds, with no spaces added.
            return $"{Language.CountDownWait}{num}{Language.CountDownSeconds}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back yields 90 whatever text is bound.
            return 90;
        }
    }
}
