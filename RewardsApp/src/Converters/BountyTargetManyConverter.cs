/*
 * Picks a localised label from Language for a bounty's target-many flag, for one-way bindings.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class BountyTargetManyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-bool input gives empty text, as BountyManagedConverter does.
            if (!(value is bool targetMany))
            {
                return string.Empty;
            }

            // A bool? that holds a value arrives boxed as a plain bool, so it matches the pattern
            // above and gets one of the two labels.
            return targetMany ? Language.TargetManyTrue : Language.TargetManyFalse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null: nothing converts back.
            return default;
        }
    }
}
