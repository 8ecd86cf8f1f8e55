/*
 * A one-way binding converter that maps a trade status name to its display text from the app's
 * language resources.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Converters
{
    [Preserve(AllMembers = true)]
    public class TradeStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching is on the value's string form and is case-sensitive, so an enum value and
            // its name give the same text; null or any unlisted name falls to the None text.
            return (value?.ToString()) switch
            {
                "Created" => Resources.Language.TradeStatusCreated,
                "Fullfilled" => Resources.Language.TradeStatusFulfilled,
                "Paid" => Resources.Language.TradeStatusFreePay,
                "PaidToPlatform" => Resources.Language.TradeStatusPayToPlatform,
                "PaidToAccepter" => Resources.Language.TradeStatusPayToAccepter,
                "Finished" => Resources.Language.TradeStatusCompleted,

                "FaultedPublisher" => Resources.Language.TradeStatusFaultedPublisher,
                "FaultedAccepter" => Resources.Language.TradeStatusFaultedAccepter,
                "FaultedEmployee" => Resources.Language.TradeStatusFaultedEmployee,

                _ => Resources.Language.TradeStatusNone
            };
        }

        /// <summary>
        /// Always returns null, so only the display direction is supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
