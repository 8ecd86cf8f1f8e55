/*
 * Maps a sort key to the localized description of that sort rule, in one direction only.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class BountySortDescConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike BountySortConverter there is no createTime case, so that key, null and any
            // unknown key all fall to the empty string; the parameter is ignored.
            switch (value?.ToString())
            {
                case "bountyAmount":
                    return Language.SortRuleAmountDesc;

                case "endTime":
                    return Language.SortRuleEndTimeDesc;

                case "popular":
                    return Language.SortRulePopularDesc;

                case "targetMany":
                    return Language.SortRuleTargetManyDesc;

                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
