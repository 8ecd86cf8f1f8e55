namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class PlaceConverter : IValueConverter
    {
        /// <summary>
        /// One place name, a ChinaLocation key, in the current language; an unknown name stays as
        /// it is.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = value?.ToString();
            return string.IsNullOrEmpty(key) ? key : ChinaLocation.ResourceManager.GetString(key) ?? key;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
