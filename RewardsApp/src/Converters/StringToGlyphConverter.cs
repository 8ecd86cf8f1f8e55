namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class StringToGlyphConverter : IValueConverter
    {
        /// <summary>
        /// The value is a notification's read state, as a bool or its text: an unread one shows a
        /// dot, a read one a tick (Font Awesome Solid glyphs). Anything else shows no glyph.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!bool.TryParse(value?.ToString(), out var read))
            {
                return string.Empty;
            }

            return read ? "\uf00c" : "\uf111";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
