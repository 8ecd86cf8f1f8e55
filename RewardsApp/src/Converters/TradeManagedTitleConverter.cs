/*
 * Maps a trade-type key to a localized title for display bindings. Any unmatched value, including
 * null, falls back to the search-filter title only when the parameter reads "SearchPage", and to
 * an empty string otherwise; conversion back yields null.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Converters
{
    [Preserve(AllMembers = true)]
    public class TradeManagedTitleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null parameter leaves this null.
            var paramString = parameter?.ToString();
            // Matching uses the value's ToString result, so a non-string value whose text equals a
            // key also matches.
            return (value?.ToString()) switch
            {
                "all" => Resources.Language.SearchFilterTrade,
                "freeTrade" => Resources.Language.TradeManagedFalse,
                "managedTrade" => Resources.Language.TradeManagedTrue,
                _ => (paramString == "SearchPage") ? Resources.Language.SearchFilterTrade : string.Empty,
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
