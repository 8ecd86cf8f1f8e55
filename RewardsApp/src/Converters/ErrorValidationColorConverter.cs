namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Controls;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class ErrorValidationColorConverter : IValueConverter
    {
        /// <summary>
        /// The page variant the converter serves, as set in XAML.
        /// </summary>
        public string PageVariantParameter { get; set; }

        /// <summary>
        /// The value is the e-mail field's focus and the parameter the field: the primary colour
        /// while focused, red when left with an invalid e-mail address (the rule of
        /// StringToBooleanConverter), else the neutral border colour.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool focused))
            {
                return Color.Default;
            }

            if (focused)
            {
                return Application.Current.Resources["PrimaryColor"];
            }

            var invalid = (bool)new StringToBooleanConverter().Convert(value, targetType, parameter, culture);
            return Application.Current.Resources[invalid ? "Red" : "Gray-300"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
