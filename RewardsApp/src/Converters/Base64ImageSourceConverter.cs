/*
 * Turns a base64 string from a binding into an ImageSource, passing any non-string value through
 * unchanged.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;
    using System.IO;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class Base64ImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null || !(value is string str))
            {
                return value;
            }

            // Decoding runs inside the stream factory, so a bad base64 string throws when the
            // factory runs, not during Convert, and each factory call builds a new stream.
            return ImageSource.FromStream(() =>
            {
                Stream stream = new MemoryStream(System.Convert.FromBase64String(str));
                return stream;
            });
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
