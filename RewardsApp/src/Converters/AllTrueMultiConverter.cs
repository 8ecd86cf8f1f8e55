/*
 * Folds several bound values into one bool that is true only when every value is boolean true.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class AllTrueMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Null values or a target that cannot hold a bool give false; an empty array skips the
            // loop and gives true.
            if (values == null || !targetType.IsAssignableFrom(typeof(bool)))
            {
                return false;
            }

            var allTrue = true;

            foreach (var value in values)
            {
                // Nulls and non-bool values count as false and end the loop.
                bool val = value is bool ? (bool)value : false;

                if (!val)
                {
                    allTrue = false;
                    break;
                }
            }

            return allTrue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            var valBool = value is bool ? (bool)value : default(bool?);

            // Only true is sent back, as true for each target; false or unfit targets return null.
            if (valBool != null && !targetTypes.Any(t => !t.IsAssignableFrom(typeof(bool))))
            {
                if ((bool)valBool)
                {
                    return targetTypes.Select(t => (object)true).ToArray();
                }
            }

            return null;
        }
    }
}
