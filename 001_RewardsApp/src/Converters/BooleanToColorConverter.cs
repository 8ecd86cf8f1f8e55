namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class BooleanToColorConverter : IValueConverter
    {
        /// <summary>
        /// With the parameter "3" the value is a form field's focus: the border takes the primary
        /// colour while the field is focused and the neutral border colour otherwise.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool flag))
            {
                return Color.Default;
            }

            return Application.Current.Resources[flag ? "PrimaryColor" : "Gray-300"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
