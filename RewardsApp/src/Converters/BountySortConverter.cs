/*
 * Maps a sort key from the bounty list to its localized label, with an empty-or-placeholder
 * fallback chosen by the converter parameter.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class BountySortConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var paramString = parameter?.ToString();

            switch (value?.ToString())
            {
                // The createTime key shows the generic sort-by label rather than a rule of its
                // own.
                case "createTime":
                    return Language.SearchFilterSortby;

                case "bountyAmount":
                    return Language.SortRuleAmount;

                case "endTime":
                    return Language.SortRuleEndTime;

                case "popular":
                    return Language.SortRulePopular;

                case "targetMany":
                    return Language.SortRuleTargetMany;

                default:
                    // Unknown or null keys show the sort-by placeholder only when the parameter is
                    // the string SearchPage; elsewhere they show nothing.
                    return paramString == "SearchPage" ? Language.SearchFilterSortby : string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
