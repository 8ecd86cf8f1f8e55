/*
 * Builds the chat list's date group header template: a centered label bound to each group's Key,
 * styled from resources that FindTemplateResource looks up in page resources, then application
 * resources.
 */
using RewardsApp.Controls;
using RewardsApp.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Trade
{
    public partial class PrivateChatPage : ContentPage
    {
        private DataTemplate CreateDateGroupHeaderTemplate()
        {
            // The factory runs once per header, so each group gets its own label and grid.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Margin = new Thickness(0, 8, 0, 8),
                    FontFamily = (OnPlatform<string>)FindTemplateResource("Montserrat-Medium"),
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineHeight = 1.5
                };
                label.SetBinding(Label.TextProperty,
                    new Binding("Key", converter: (IValueConverter)FindTemplateResource("DateTimeToStringConverter")));
                label.SetDynamicResource(Label.TextColorProperty, "Gray-700");

                var grid = new Grid();
                grid.Children.Add(label);
                return grid;
            });
        }

        private object FindTemplateResource(string key)
        {
            object value;
            // A page-level entry wins over an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // On null, the casts above yield null instead of throwing.
            return null;
        }
    }
}
