/*
 * Maps a trade-managed flag to one of two localized Language strings; ConvertBack returns null.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class BountyManagedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and any non-bool value show as an empty string rather than as either label.
            if (!(value is bool isTradeManaged))
            {
                return string.Empty;
            }

            return isTradeManaged ? Language.TradeManagedTrue : Language.TradeManagedFalse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
