/*
 * Turns a nullable audit flag into a localised label from Language, for one-way bindings.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class BountyAuditStatusConverter : IValueConverter
    {
        /// <summary>
        /// A bounty's audit result: not decided yet (null), passed or rejected.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The switch matches the boxed value, so only a real bool reaches the first two cases;
            // null, and any other type such as the string "true", falls to default and shows the
            // ongoing label.
            switch (value)
            {
                case true:
                    return Language.MyBountyAuditPassed;
                case false:
                    return Language.MyBountyAuditRejected;
                default:
                    return Language.MyBountyAuditOngoing;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null: nothing converts back.
            return default;
        }
    }
}
