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
        /// colour while the field is focused and the neutral border colour otherwise. Without a
        /// parameter the value is a notification's read state: an unread one takes the primary
        /// colour and a read one a muted grey.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool flag))
            {
                return Color.Default;
            }

            if (parameter == null)
            {
                return Application.Current.Resources[flag ? "Gray-500" : "PrimaryColor"];
            }

            return Application.Current.Resources[flag ? "PrimaryColor" : "Gray-300"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
