/*
 * Decides whether to show an invalid-email state for a BorderlessEntry passed as the parameter,
 * reading the bound value as that entry's focus flag.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    using RewardsApp.Controls;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class StringToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return false;
            }

            if (!(parameter is BorderlessEntry entry))
            {
                return false;
            }

            var isFocused = (bool)value;

            var isInvalidEmail = !isFocused && !CheckValidEmail(entry.Text);

            // True only after focus leaves an entry whose text is non-empty and fails the email
            // check, so no error shows while typing.
            return !isFocused && isInvalidEmail;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true;
        }

        private static bool CheckValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                // Empty text counts as valid so an untouched field shows no error.
                return true;
            }

            var regex = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");

            return regex.IsMatch(email) && !email.EndsWith(".");
        }
    }
}
