/*
 * Renders a list of location keys as names looked up in the ChinaLocation resources; the parameter
 * picks all keys, the first, the second, or the last.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using RewardsApp.Controls;
    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class LocationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null)
            {
                if (value is IList<object> val0 && val0.Count > 0)
                {
                    var result = string.Empty;
                    // Each distinct key adds its name plus a space, so [a, b, a] gives a's name, a
                    // space, b's name, a space; keys with no entry leave a bare space.
                    val0.Distinct().ForEach(x => result += (ChinaLocation.ResourceManager.GetString(x.ToString()) ?? string.Empty) + " ");
                    return result;
                }

                // An empty list or a non-list value falls back to ChinaLocation.中国.
                return ChinaLocation.中国;
            }

            switch (parameter.ToString())
            {
                case "0":
                    if (value is IList<object> val1 && val1.Count > 0)
                    {
                        return ChinaLocation.ResourceManager.GetString(val1[0].ToString()) ?? string.Empty;
                    }

                    return ChinaLocation.中国;

                case "1":
                    // The second key is read only when the list holds exactly two entries;
                    // otherwise the result is empty rather than the fallback name.
                    if (value is IList<object> val2 && val2.Count == 2)
                    {
                        return ChinaLocation.ResourceManager.GetString(val2[1].ToString()) ?? string.Empty;
                    }

                    return string.Empty;

                default:
                    // Any parameter other than 0 or 1 takes the last key.
                    if (value is IList<object> val3 && val3.Count > 0)
                    {
                        return ChinaLocation.ResourceManager.GetString(val3.Last().ToString()) ?? string.Empty;
                    }

                    return ChinaLocation.中国;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
