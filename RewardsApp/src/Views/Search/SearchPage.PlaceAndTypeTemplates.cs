/*
 * Builds the item templates for the place and bounty-type pickers, where each item is a centered
 * gray label in a grid, bound to the item itself through a converter found by resource key. Keys
 * are looked up on this page first, then in the application.
 */
using RewardsApp.ViewModels.Search;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.ListView.XForms;

namespace RewardsApp.Views.Search
{
    public partial class SearchPage : ContentPage
    {
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        private DataTemplate CreatePlaceItemTemplate()
        {
            // The factory runs for each item view created, so the converter lookup repeats per
            // item.
            return new DataTemplate(() => CreatePickerItem((IValueConverter)FindResource("PlaceConverter"), null));
        }

        private DataTemplate CreateBountyTypeItemTemplate()
        {
            return new DataTemplate(() => CreatePickerItem((IValueConverter)FindResource("BountyTypeConverter"), "SearchPage"));
        }

        private View CreatePickerItem(IValueConverter converter, object converterParameter)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindResource("Gray-800"),
                FontSize = 14
            };
            // Path "." passes the whole item to the converter.
            label.SetBinding(Label.TextProperty, new Binding(".", converter: converter, converterParameter: converterParameter));

            var grid = new Grid();
            grid.Children.Add(label);
            return grid;
        }

        private object FindResource(string key)
        {
            // A page-level entry overrides an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
