/*
 * Builds the report form in code. It sets up page resources and styles, then adds a disabled title
 * entry bound to BountyInfo.Title and an editor bound to ReportContent that is capped at 512
 * characters. Each field sits in an SfBorder whose colour follows the field's focus through
 * ColorConverter. Last comes a submit button that is disabled while IsBusy is true. The form sits
 * in a ScrollView under a ControlTemplate built by CreateReportTemplateContent.
 */
using RewardsApp.Controls;
using RewardsApp.Converters;
using RewardsApp.Resources;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Views.Bounty
{
    public partial class ReportPage : ContentPage
    {
        private BorderlessEntry TitleEntry;
        private BorderlessEditor DescriptionEntry;
        private SfButton reportSubmitButton;

        /// <summary>
        /// Styles are added to Resources before the controls that read them, since Resources["..."]
        /// lookups throw on missing keys.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("ColorConverter", new BooleanToColorConverter());
            Resources.Add("BooleanNegateConverter", new BooleanNegateConverter());

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-White") });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            labelStyle.Setters.Add(new Setter { Property = Label.LineHeightProperty, Value = 1.25 });
            Resources.Add("LabelStyle", labelStyle);

            var startStop = new SfGradientStop { Offset = 0d };
            ((IDynamicResourceHandler)startStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryColor");
            var endStop = new SfGradientStop { Offset = 1d };
            ((IDynamicResourceHandler)endStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryGradient");
            var buttonGradient = new SfLinearGradientBrush();
            buttonGradient.GradientStops.Add(startStop);
            buttonGradient.GradientStops.Add(endStop);

            var buttonStyle = new Style(typeof(SfButton));
            buttonStyle.Setters.Add(new Setter { Property = SfButton.BackgroundGradientProperty, Value = buttonGradient });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-White") });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = FindStaticResource("Montserrat-SemiBold") });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.BorderWidthProperty, Value = 0d });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 16d });
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            buttonStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4d) });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            Resources.Add("SfButtonStyle", buttonStyle);

            var formBorderStyle = new Style(typeof(SfBorder));
            formBorderStyle.Setters.Add(new Setter { Property = SfBorder.BorderColorProperty, Value = new DynamicResource("Gray-300") });
            formBorderStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4d) });
            formBorderStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            formBorderStyle.Setters.Add(new Setter { Property = SfBorder.BackgroundColorProperty, Value = new DynamicResource("Gray-White") });
            Resources.Add("BusinessFormBorderStyle", formBorderStyle);

            var entryStyle = new Style(typeof(BorderlessEntry));
            entryStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = FindStaticResource("Montserrat-Regular") });
            entryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = 16d });
            entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("Gray-900") });
            entryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = new DynamicResource("Gray-700") });
            entryStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(12d, 0d) });
            entryStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            Resources.Add("EntryTextBoxStyle", entryStyle);

            SetBinding(TitleProperty, new Binding("[Report]", source: Translator.Instance));
            SetDynamicResource(BackgroundColorProperty, "Gray-100");

            ControlTemplate = new ControlTemplate(CreateReportTemplateContent);

            var formLayout = new StackLayout
            {
                Spacing = 0d,
                Padding = new Thickness(16d, 24d)
            };
            formLayout.SetDynamicResource(BackgroundColorProperty, "Gray-100");

            var titleLabel = new Label
            {
                FontFamily = (OnPlatform<string>)FindStaticResource("Montserrat-Medium"),
                Margin = new Thickness(0d, 0d, 0d, 4d),
                HeightRequest = 18d,
                FontSize = 12d
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("[ReportBountyTitle]", source: Translator.Instance));
            titleLabel.SetDynamicResource(Label.TextColorProperty, "Gray-800");
            formLayout.Children.Add(titleLabel);

            TitleEntry = new BorderlessEntry
            {
                FontSize = 14d,
                IsEnabled = false,
                Style = (Style)Resources["EntryTextBoxStyle"]
            };
            TitleEntry.SetBinding(Entry.TextProperty, new Binding("BountyInfo.Title"));

            var titleBorder = new SfBorder
            {
                Style = (Style)Resources["BusinessFormBorderStyle"],
                Content = TitleEntry
            };
            titleBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", BindingMode.OneWay, (IValueConverter)Resources["ColorConverter"], "3", source: TitleEntry));
            formLayout.Children.Add(titleBorder);

            var contentLabel = new Label
            {
                FontFamily = (OnPlatform<string>)FindStaticResource("Montserrat-Medium"),
                Margin = new Thickness(0d, 24d, 0d, 4d),
                HeightRequest = 18d,
                FontSize = 12d
            };
            contentLabel.SetBinding(Label.TextProperty, new Binding("[ReportContent]", source: Translator.Instance));
            contentLabel.SetDynamicResource(Label.TextColorProperty, "Gray-800");
            formLayout.Children.Add(contentLabel);

            DescriptionEntry = new BorderlessEditor
            {
                AutoSize = EditorAutoSizeOption.TextChanges,
                FontFamily = (OnPlatform<string>)FindStaticResource("Montserrat-Medium"),
                FontSize = 14d,
                MaxLength = 512,
                Keyboard = Keyboard.Text,
                PlaceholderColor = (Color)FindStaticResource("Gray-400")
            };
            DescriptionEntry.SetBinding(Editor.TextProperty, new Binding("ReportContent"));
            DescriptionEntry.SetBinding(Editor.PlaceholderProperty, new Binding("[ReportContentPlaceholder]", source: Translator.Instance));

            var descriptionBorder = new SfBorder
            {
                Padding = new Thickness(6d),
                Style = (Style)Resources["BusinessFormBorderStyle"],
                Content = DescriptionEntry
            };
            descriptionBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", BindingMode.OneWay, (IValueConverter)Resources["ColorConverter"], "3", source: DescriptionEntry));
            formLayout.Children.Add(descriptionBorder);

            reportSubmitButton = new SfButton
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0d, 24d, 0d, 0d),
                Style = (Style)Resources["SfButtonStyle"],
                WidthRequest = 200d
            };
            reportSubmitButton.SetBinding(IsEnabledProperty, new Binding("IsBusy", converter: (IValueConverter)Resources["BooleanNegateConverter"]));
            reportSubmitButton.SetBinding(SfButton.TextProperty, new Binding("[Report]", source: Translator.Instance));
            formLayout.Children.Add(reportSubmitButton);

            Content = new ScrollView { Content = formLayout };
        }

        /// <summary>
        /// Looks in the page's own resources first, then application resources; an
        /// application-level miss throws rather than returning null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
