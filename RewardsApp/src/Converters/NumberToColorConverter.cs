/*
 * Turns a bounty amount into one of three colour resources from the application's resource
 * dictionary, for one-way bindings.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class NumberToColorConverter : IValueConverter
    {
        /// <summary>
        /// The colour of a bounty's amount strip: green under 100, orange under 1000, red from
        /// 1000 on.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double amount;
            try
            {
                // Parsing uses the invariant culture, so the string "99.5" reads as 99.5 whatever
                // the device locale. A null value converts to 0 and gets Green, while text that is
                // not a number throws and falls to Color.Default.
                amount = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return Color.Default;
            }

            // Each upper bound is exclusive: 99.9 gives Green, 100 and 999 give Orange, and 1000
            // gives Red.
            return Application.Current.Resources[amount < 100 ? "Green" : amount < 1000 ? "Orange" : "Red"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
