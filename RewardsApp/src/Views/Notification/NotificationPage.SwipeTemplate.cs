/*
 * Builds the swipe template for notification rows, where each row gets a red cell with a centred
 * delete icon that calls DeleteOneMessageButtonClicked when tapped. Its resources are looked up on
 * the page first and then on the application.
 */
using RewardsApp.Models;
using RewardsApp.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Notification
{
    public partial class NotificationPage : ContentPage
    {
        private DataTemplate CreateDeleteSwipeTemplate()
        {
            // The factory runs once per realized item, so each cell gets its own label and its own
            // tap recognizer.
            return new DataTemplate(() =>
            {
                // The casts below throw if "Delete" is not a string, "FontIcons" not an
                // OnPlatform<string> or a colour key is missing.
                var deleteLabel = new Label
                {
                    Text = (string)FindStaticResource("Delete"),
                    FontFamily = (OnPlatform<string>)FindStaticResource("FontIcons"),
                    FontSize = 24,
                    TextColor = (Color)FindStaticResource("Gray-White"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    BackgroundColor = (Color)FindStaticResource("Red")
                };

                var deleteTap = new TapGestureRecognizer();
                deleteTap.Tapped += DeleteOneMessageButtonClicked;
                deleteLabel.GestureRecognizers.Add(deleteTap);

                return new ViewCell { View = deleteLabel };
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources take precedence, so a key defined in both places resolves to the
            // page's value.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Reference-type casts accept null, so a missing "Delete" or "FontIcons" key leaves
            // the label blank or in the default font rather than throwing.
            return null;
        }
    }
}
