/*
 * Translates a bounty status string into its localized label; values that are not strings, null
 * among them, pass through untouched.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class BountyStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string val))
            {
                return value;
            }

            switch (val)
            {
                case "created":
                    return Language.BountyStatusCreated;

                case "waiting":
                    return Language.BountyStatusWaiting;

                case "accepted":
                    return Language.BountyStatusAccepted;

                case "trading":
                    return Language.BountyStatusTrading;
            }

            // Any string outside the four listed statuses, including an empty one, is shown as
            // completed.
            return Language.BountyStatusCompleted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
