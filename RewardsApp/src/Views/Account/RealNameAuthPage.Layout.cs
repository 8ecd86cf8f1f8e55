/*
 * Builds the real-name verification page in code. It registers local converters and styles, then
 * lays out a scrolling form with name and SSN entries bound to the context, add and clear image
 * taps, a list bound to Images, and a submit button disabled while IsBusy.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using RewardsApp.Controls;
using RewardsApp.Converters;
using RewardsApp.Resources;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;

namespace RewardsApp.Views.Account
{
    public partial class RealNameAuthPage : ContentPage
    {
        private BorderlessEntry realNameEntry;
        private BorderlessEntry ssnEntry;
        private SfListView UploadedImages;

        /// <summary>
        /// Builds the page in code. Local StaticResource checks page resources first, then
        /// application resources; the application lookup throws for a key missing from both.
        /// </summary>
        private void InitializeComponent()
        {
            object StaticResource(string key) =>
                Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            Resources = new ResourceDictionary();
            Resources.Add("ColorConverter", new BooleanToColorConverter());
            Resources.Add("BooleanNegateConverter", new BooleanNegateConverter());
            Resources.Add("RatioToHeightConverter", new RatioToHeightConverter());
            Resources.Add("Add", "\uE730");

            var businessFormBorderStyle = new Style(typeof(SfBorder));
            businessFormBorderStyle.Setters.Add(new Setter { Property = SfBorder.BorderColorProperty, Value = new DynamicResource("Gray-300") });
            businessFormBorderStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4) });
            businessFormBorderStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            businessFormBorderStyle.Setters.Add(new Setter { Property = SfBorder.BackgroundColorProperty, Value = new DynamicResource("Gray-White") });
            Resources.Add("BusinessFormBorderStyle", businessFormBorderStyle);

            var entryTextBoxStyle = new Style(typeof(BorderlessEntry));
            entryTextBoxStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = StaticResource("Montserrat-Regular") });
            entryTextBoxStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = 16d });
            entryTextBoxStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("Gray-900") });
            entryTextBoxStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = new DynamicResource("Gray-700") });
            entryTextBoxStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(12, 0) });
            entryTextBoxStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            Resources.Add("EntryTextBoxStyle", entryTextBoxStyle);

            var primaryStop = new SfGradientStop { Offset = 0 };
            ((IDynamicResourceHandler)primaryStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryColor");
            var gradientStop = new SfGradientStop { Offset = 1 };
            ((IDynamicResourceHandler)gradientStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryGradient");
            var buttonGradient = new SfLinearGradientBrush();
            buttonGradient.GradientStops.Add(primaryStop);
            buttonGradient.GradientStops.Add(gradientStop);

            var sfButtonStyle = new Style(typeof(SfButton));
            sfButtonStyle.Setters.Add(new Setter { Property = SfButton.BackgroundGradientProperty, Value = buttonGradient });
            sfButtonStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-White") });
            sfButtonStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = StaticResource("Montserrat-SemiBold") });
            sfButtonStyle.Setters.Add(new Setter { Property = SfButton.BorderWidthProperty, Value = 0d });
            sfButtonStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 16d });
            sfButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            sfButtonStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4) });
            sfButtonStyle.Setters.Add(new Setter { Property = SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            Resources.Add("SfButtonStyle", sfButtonStyle);

            SetBinding(TitleProperty, new Binding("[RealNameAudit]", source: Translator.Instance));
            SetDynamicResource(BackgroundColorProperty, "Gray-100");

            ControlTemplate = new ControlTemplate(LoadIntroTemplate);

            var scrollView = new ScrollView();
            var layout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(16, 24)
            };
            layout.SetDynamicResource(BackgroundColorProperty, "Gray-100");

            var realNameLabel = new Label
            {
                FontFamily = (OnPlatform<string>)StaticResource("Montserrat-Medium"),
                Margin = new Thickness(0, 0, 0, 4),
                HeightRequest = 18,
                FontSize = 12
            };
            realNameLabel.SetBinding(Label.TextProperty, new Binding("[RealName]", source: Translator.Instance));
            realNameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            layout.Children.Add(realNameLabel);

            realNameEntry = new BorderlessEntry();
            var realNameBorder = new SfBorder();
            realNameBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", BindingMode.OneWay, (IValueConverter)StaticResource("ColorConverter"), "3", source: realNameEntry));
            realNameBorder.Style = (Style)StaticResource("BusinessFormBorderStyle");
            realNameEntry.SetBinding(Entry.TextProperty, new Binding("RealName"));
            realNameEntry.SetBinding(Entry.PlaceholderProperty, new Binding("[RealNamePlaceholder]", source: Translator.Instance));
            realNameEntry.PlaceholderColor = (Color)StaticResource("Gray-700");
            realNameEntry.FontFamily = (OnPlatform<string>)StaticResource("Montserrat-Medium");
            realNameEntry.FontSize = 14;
            realNameEntry.Style = (Style)StaticResource("EntryTextBoxStyle");
            realNameBorder.Content = realNameEntry;
            layout.Children.Add(realNameBorder);

            var ssnLabel = new Label
            {
                FontFamily = (OnPlatform<string>)StaticResource("Montserrat-Medium"),
                Margin = new Thickness(0, 24, 0, 4),
                HeightRequest = 18,
                FontSize = 12
            };
            ssnLabel.SetBinding(Label.TextProperty, new Binding("[Ssn]", source: Translator.Instance));
            ssnLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            layout.Children.Add(ssnLabel);

            ssnEntry = new BorderlessEntry();
            var ssnBorder = new SfBorder();
            ssnBorder.SetBinding(SfBorder.BorderColorProperty, new Binding("IsFocused", BindingMode.OneWay, (IValueConverter)StaticResource("ColorConverter"), "3", source: ssnEntry));
            ssnBorder.Style = (Style)StaticResource("BusinessFormBorderStyle");
            ssnEntry.SetBinding(Entry.TextProperty, new Binding("SSN"));
            ssnEntry.SetBinding(Entry.PlaceholderProperty, new Binding("[SsnPlaceholder]", source: Translator.Instance));
            ssnEntry.PlaceholderColor = (Color)StaticResource("Gray-700");
            ssnEntry.FontFamily = (OnPlatform<string>)StaticResource("Montserrat-Medium");
            ssnEntry.FontSize = 14;
            ssnEntry.Style = (Style)StaticResource("EntryTextBoxStyle");
            ssnBorder.Content = ssnEntry;
            layout.Children.Add(ssnBorder);

            var uploadPromptLabel = new Label
            {
                FontFamily = (OnPlatform<string>)StaticResource("Montserrat-Medium"),
                Margin = new Thickness(0, 24, 0, 4),
                HeightRequest = 18,
                FontSize = 12
            };
            uploadPromptLabel.SetBinding(Label.TextProperty, new Binding("[IdCardUploadPrompt]", source: Translator.Instance));
            uploadPromptLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            layout.Children.Add(uploadPromptLabel);

            var imageButtonsGrid = new Grid { ColumnSpacing = 10 };
            imageButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            imageButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var addImageBorder = new SfBorder
            {
                Style = (Style)StaticResource("BusinessFormBorderStyle"),
                HeightRequest = 40
            };
            var addImageLabel = new Label
            {
                Text = (string)StaticResource("Add"),
                TextColor = (Color)StaticResource("Gray-900"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = (OnPlatform<string>)StaticResource("FontIcons")
            };
            addImageLabel.FontSize = Device.GetNamedSize(NamedSize.Large, addImageLabel);
            var addImageTap = new TapGestureRecognizer();
            addImageTap.Tapped += OpenImageSelector;
            addImageLabel.GestureRecognizers.Add(addImageTap);
            addImageBorder.Content = addImageLabel;
            imageButtonsGrid.Children.Add(addImageBorder);

            var clearImagesBorder = new SfBorder();
            Grid.SetColumn(clearImagesBorder, 1);
            clearImagesBorder.Style = (Style)StaticResource("BusinessFormBorderStyle");
            clearImagesBorder.HeightRequest = 40;
            var clearImagesLabel = new Label
            {
                TextColor = (Color)StaticResource("Gray-900"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            clearImagesLabel.SetBinding(Label.TextProperty, new Binding("[IdCardUploadClear]", source: Translator.Instance));
            clearImagesLabel.FontSize = Device.GetNamedSize(NamedSize.Small, clearImagesLabel);
            var clearImagesTap = new TapGestureRecognizer();
            clearImagesTap.Tapped += ClearSelectedImages;
            clearImagesLabel.GestureRecognizers.Add(clearImagesTap);
            clearImagesBorder.Content = clearImagesLabel;
            imageButtonsGrid.Children.Add(clearImagesBorder);
            layout.Children.Add(imageButtonsGrid);

            UploadedImages = new SfListView
            {
                Margin = new Thickness(0, 10),
                IsScrollingEnabled = false,
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSpacing = new Thickness(0, 0, 0, 10)
            };
            UploadedImages.SetBinding(SfListView.ItemsSourceProperty, new Binding("Images"));
            UploadedImages.ItemTemplate = new DataTemplate(LoadUploadedImageTemplate);
            layout.Children.Add(UploadedImages);

            var submitButton = new SfButton();
            submitButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: (IValueConverter)StaticResource("BooleanNegateConverter")));
            submitButton.Clicked += SendAuthRequest;
            submitButton.HorizontalOptions = LayoutOptions.Center;
            submitButton.Margin = new Thickness(0, 24, 0, 0);
            submitButton.Style = (Style)StaticResource("SfButtonStyle");
            submitButton.SetBinding(SfButton.TextProperty, new Binding("[RealNameAuthAction]", source: Translator.Instance));
            submitButton.WidthRequest = 200;
            layout.Children.Add(submitButton);

            scrollView.Content = layout;
            Content = scrollView;
        }
    }
}
