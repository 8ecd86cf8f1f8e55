/*
 * Turns a bounty category key into its localized name, with the fallback label for missing or
 * unknown keys depending on the page name passed as the parameter.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class BountyTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var paramString = parameter?.ToString();

            switch (value?.ToString())
            {
                // The all key reuses the search filter's category heading instead of a category
                // name.
                case "all":
                    return Language.SearchFilterCategory;

                case "lostings":
                    return Language.BountyTypeLostings;

                case "companion":
                    return Language.BountyTypeCompanion;

                // Keys and resource names differ here: findPeople maps to BountyTypePeopleMissing.
                case "findPeople":
                    return Language.BountyTypePeopleMissing;

                case "convenience":
                    return Language.BountyTypeConvenience;

                case "homeService":
                    return Language.BountyTypeHomeService;

                case "express":
                    return Language.BountyTypeExpress;

                case "tasks":
                    return Language.BountyTypeTasks;

                case "transport":
                    return Language.BountyTypeTransport;

                default:
                    // Null or unknown keys show a required-type prompt on PublishPage, the
                    // category heading on SearchPage, and nothing otherwise; e.g. null with
                    // SearchPage gives SearchFilterCategory.
                    return paramString == "PublishPage" ? Language.PublishBountyTypeRequired :
                        paramString == "SearchPage" ? Language.SearchFilterCategory : string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
