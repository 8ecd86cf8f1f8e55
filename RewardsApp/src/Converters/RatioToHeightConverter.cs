namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class RatioToHeightConverter : IValueConverter
    {
        /// <summary>
        /// The value is a picture's width-to-height ratio; the picture spans the screen's width,
        /// so its height is that width divided by the ratio.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double ratio) || ratio <= 0)
            {
                return -1d;
            }

            return Device.Info.ScaledScreenSize.Width / ratio;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
