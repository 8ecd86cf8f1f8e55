/*
 * Builds two view templates in code for the real-name authentication page: an intro header and a
 * cell for an uploaded image. The intro label's text binds to the translator by key, and the image
 * binds to each item's ImageSource. Colors are dynamic resources, so they follow theme changes.
 * The font goes through FindStaticResource, which checks the page's resources first.
 */
using RewardsApp.Controls;
using RewardsApp.Resources;
using RewardsApp.ViewModels;
using Syncfusion.ListView.XForms;
using System.Composition;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Account
{
    public partial class RealNameAuthPage : ContentPage
    {
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        /// <summary>
        /// Builds the introduction header: a centered text, a divider line and the hosted content.
        /// </summary>
        private View LoadIntroTemplate()
        {
            var layout = new StackLayout { Spacing = 0d };
            layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

            var introLabel = new Label
            {
                Margin = new Thickness(16d),
                HorizontalOptions = LayoutOptions.Center
            };
            // The bracketed path is indexer syntax, so the text is looked up by key on
            // Translator.Instance rather than on the binding context.
            introLabel.SetBinding(Label.TextProperty, new Binding("[RealNameAuditIntro]", source: Translator.Instance));
            introLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            // The font is read once at build time and does not follow later resource changes.
            introLabel.FontFamily = (OnPlatform<string>)FindStaticResource("Montserrat-SemiBold");
            introLabel.FontSize = 16d;
            layout.Children.Add(introLabel);

            var divider = new BoxView { HeightRequest = 1d };
            divider.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
            layout.Children.Add(divider);

            // The hosted content appears here, below the divider.
            layout.Children.Add(new ContentPresenter());
            return layout;
        }

        /// <summary>
        /// Builds the cell for one uploaded image.
        /// </summary>
        private View LoadUploadedImageTemplate()
        {
            var grid = new Grid();

            var image = new Image
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            image.SetBinding(Image.SourceProperty, new Binding("ImageSource"));
            // AspectFill crops the picture so it fills the cell without distortion.
            image.Aspect = Aspect.AspectFill;
            grid.Children.Add(image);

            return grid;
        }

        private object FindStaticResource(string key)
        {
            // A key in the page's own dictionary wins over the application-wide one.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Yields null when there is no current application.
            return Application.Current?.Resources[key];
        }
    }
}
