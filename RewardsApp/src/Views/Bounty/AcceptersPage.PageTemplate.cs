/*
 * Builds the accepters page's control template: a centered, translated title and a thin divider
 * stacked above the page's own content, with colors taken from dynamic resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RewardsApp.Resources;

namespace RewardsApp.Views.Bounty
{
    public partial class AcceptersPage : ContentPage
    {
        static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        private ControlTemplate CreateAcceptersTemplate()
        {
            // The lambda runs each time the template is applied, so every page gets its own views.
            return new ControlTemplate(() =>
            {
                var layout = new StackLayout { Spacing = 0 };
                layout.SetDynamicResource(StackLayout.BackgroundColorProperty, "Gray-White");

                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding(source: Translator.Instance, path: "[AcceptersSubject]"));
                label.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                // Throws if the key is missing or if the entry isn't an OnPlatform<string>.
                label.FontFamily = (OnPlatform<string>)App.Current.Resources["Montserrat-SemiBold"];
                label.FontSize = 20;
                label.Margin = new Thickness(0, 20);
                label.HorizontalOptions = LayoutOptions.Center;

                layout.Children.Add(label);

                var divider = new BoxView { HeightRequest = 1 };
                divider.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");

                layout.Children.Add(divider);
                // The page's Content appears here, below the title and divider.
                layout.Children.Add(new ContentPresenter());

                return layout;
            });
        }
    }
}
