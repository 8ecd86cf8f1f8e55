/*
 * Builds the accepters page in code: page-local converters and styles, a translated title, and an
 * SfListView bound to BountyAccepters and IsBusy, with multiple selection and generated item
 * views.
 */
using System.Collections.ObjectModel;
using RewardsApp.Converters;
using RewardsApp.Resources;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Views.Bounty
{
    public partial class AcceptersPage : ContentPage
    {
        /// <summary>
        /// Assigned once in InitializeComponent and registered under "ListView" in the page's name
        /// scope.
        /// </summary>
        private SfListView ListView;

        /// <summary>
        /// Resources are built before any setter reads them; style values come from the app's
        /// resource dictionary at load time.
        /// </summary>
        private void InitializeComponent()
        {
            var resourceDictionary = new ResourceDictionary();
            Resources = resourceDictionary;
            resourceDictionary.Add("TimeStringConverter", new TimeStringConverter());
            resourceDictionary.Add("AcceptStatusToIsRejectedConverter", new AcceptStatusToIsRejectedConverter());
            resourceDictionary.Add("AcceptStatusToIsAbandonedConverter", new AcceptStatusToIsAbandonedConverter());
            resourceDictionary.Add("ObjectToBooleanConverter", new ObjectToBooleanConverter());
            resourceDictionary.Add("TradeStatusConverter", new TradeStatusConverter());
            resourceDictionary.Add("BooleanNegateConverter", new BooleanNegateConverter());
            resourceDictionary.Add("Transparent", Color.Transparent);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            labelStyle.Setters.Add(new Setter { Property = Label.LineHeightProperty, Value = Device.RuntimePlatform == Device.Android ? 1.25 : -1.0 });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900") });
            resourceDictionary.Add("LabelStyle", labelStyle);

            var gradientButtonStyle = new Style(typeof(SfButton));
            gradientButtonStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-White") });
            gradientButtonStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = Application.Current.Resources["Montserrat-SemiBold"] });
            gradientButtonStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 15.0 });
            gradientButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40.0 });
            gradientButtonStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4.0) });
            gradientButtonStyle.Setters.Add(new Setter { Property = SfButton.BorderWidthProperty, Value = 0.0 });
            gradientButtonStyle.Setters.Add(new Setter { Property = SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

            var gradientBrush = new SfLinearGradientBrush();
            gradientBrush.SetValue(SfLinearGradientBrush.StartPointProperty, new Point(0, 0));
            gradientBrush.SetValue(SfLinearGradientBrush.EndPointProperty, new Point(1, 1));
            var gradientStops = (Collection<SfGradientStop>)gradientBrush.GetValue(SfGradientBrush.GradientStopsProperty);

            var gradientStopStart = new SfGradientStop();
            gradientStopStart.SetValue(SfGradientStop.OffsetProperty, 0.0);
            ((IDynamicResourceHandler)gradientStopStart).SetDynamicResource(SfGradientStop.ColorProperty, "Blue");
            gradientStops.Add(gradientStopStart);

            var gradientStopEnd = new SfGradientStop();
            gradientStopEnd.SetValue(SfGradientStop.OffsetProperty, 1.0);
            ((IDynamicResourceHandler)gradientStopEnd).SetDynamicResource(SfGradientStop.ColorProperty, "Green");
            gradientStops.Add(gradientStopEnd);

            gradientButtonStyle.Setters.Add(new Setter { Property = SfButton.BackgroundGradientProperty, Value = gradientBrush });
            resourceDictionary.Add("SfGradientButtonStyle", gradientButtonStyle);

            BackgroundColor = (Color)Application.Current.Resources["Gray-White"];
            SetBinding(Page.TitleProperty, new Binding("[Accepters]", source: Translator.Instance));

            var sfListView = new SfListView();
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ListView", sfListView);
            if (sfListView.StyleId == null)
                sfListView.StyleId = "ListView";
            ListView = sfListView;

            SetValue(TemplatedPage.ControlTemplateProperty, CreateAcceptersTemplate());

            sfListView.SetValue(SfListView.OrientationProperty, Syncfusion.ListView.XForms.Orientation.Vertical);
            sfListView.SetValue(SfListView.AutoFitModeProperty, Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight);
            sfListView.SetValue(SfListView.FocusBorderThicknessProperty, new Thickness(0.0));
            sfListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("BountyAccepters"));
            sfListView.SetValue(SfListView.ItemSpacingProperty, new Thickness(0.0, 0.0, 0.0, 5.0));
            sfListView.SetValue(SfListView.SelectionModeProperty, Syncfusion.ListView.XForms.SelectionMode.Multiple);
            sfListView.SetValue(View.VerticalOptionsProperty, LayoutOptions.Fill);
            sfListView.SetBinding(SfListView.IsBusyProperty, new Binding("IsBusy"));
            sfListView.SetValue(SfListView.ListViewCachingStrategyProperty, Syncfusion.ListView.XForms.ListViewCachingStrategy.RecycleTemplate);

            sfListView.SetValue(SfListView.ItemTemplateProperty, new DataTemplate(CreateAccepterView));

            SetValue(ContentPage.ContentProperty, sfListView);
        }
    }
}
