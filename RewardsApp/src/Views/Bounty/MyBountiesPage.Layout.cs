/*
 * Builds the My Bounties page in code as two tabs, published and accepted. Each tab holds a Grid
 * that overlays a bounty list on an empty-state panel. Both the list and the panel bind the same
 * view-model flag, and each row is built by a template whose root is this page.
 * InitializeComponent first fills the page Resources with converters and a gradient button style,
 * then uses the helpers to assemble lists, empty panels and tab items. The tab view is wrapped in
 * a CustomShadowFrame. The helpers depend on those resources being in place, since they look up
 * SfButtonStyle and BooleanNegateConverter.
 */
using System;
using RewardsApp.Controls;
using RewardsApp.Converters;
using RewardsApp.Resources;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    public partial class MyBountiesPage : ContentPage
    {
        /// <summary>
        /// First tab's list, bound to PublishedBounties, with rows built by
        /// PublishedBountyTemplate.
        /// </summary>
        private SfListView publishedList;
        /// <summary>
        /// Second tab's list, bound to AcceptedBounties, with rows built by BountyItemTemplate.
        /// </summary>
        private SfListView acceptedList;
        private SfTabItem publishedTab;
        private SfTabItem acceptedTab;

        /// <summary>
        /// Builds the page in code; the page Resources must be assigned before any
        /// FindStaticResource call, since converters and SfButtonStyle are looked up from them.
        /// </summary>
        private void InitializeComponent()
        {
            var translator = Translator.Instance;

            Resources = new ResourceDictionary
            {
                { "NoContent", "\uF583" },
                { "BountyAuditStatusConverter", new BountyAuditStatusConverter() },
                { "TimeStringConverter", new TimeStringConverter() },
                { "BountyStatusConverter", new BountyStatusConverter() },
                { "NumberToColorConverter", new NumberToColorConverter() },
                { "BooleanNegateConverter", new BooleanNegateConverter() }
            };

            var buttonGradient = new SfLinearGradientBrush();
            var startStop = new SfGradientStop();
            startStop.SetValue(SfGradientStop.OffsetProperty, 0d);
            ((IDynamicResourceHandler)startStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryColor");
            buttonGradient.GradientStops.Add(startStop);
            var endStop = new SfGradientStop();
            endStop.SetValue(SfGradientStop.OffsetProperty, 1d);
            ((IDynamicResourceHandler)endStop).SetDynamicResource(SfGradientStop.ColorProperty, "PrimaryGradient");
            buttonGradient.GradientStops.Add(endStop);

            var buttonStyle = new Style(typeof(SfButton));
            buttonStyle.Setters.Add(new Setter { Property = SfButton.BackgroundGradientProperty, Value = buttonGradient });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-White") });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = FindStaticResource("Montserrat-SemiBold") });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.BorderWidthProperty, Value = 0d });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 12d });
            buttonStyle.Setters.Add(new Setter { Property = HeightRequestProperty, Value = 40d });
            buttonStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4d) });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            Resources.Add("SfButtonStyle", buttonStyle);

            SetBinding(TitleProperty, new Binding("[MyBounties]", source: translator));
            SetDynamicResource(BackgroundColorProperty, "Gray-200");

            var tabView = new SfTabView
            {
                Margin = new Thickness(10d, 5d),
                EnableSwiping = false
            };
            tabView.SetValue(SfTabView.VisibleHeaderCountProperty, 2);

            var indicator = new SelectionIndicatorSettings();
            ((IDynamicResourceHandler)indicator).SetDynamicResource(SelectionIndicatorSettings.ColorProperty, "PrimaryColor");
            indicator.SetValue(SelectionIndicatorSettings.StrokeThicknessProperty, 3d);
            tabView.SelectionIndicatorSettings = indicator;

            publishedList = CreateBountyList("publishedList", "ShowEmptyContentForPublished", "PublishedBounties", "LoadMorePublishedCommand");
            var publishedTemplate = new PublishedBountyTemplate { root = this };
            publishedList.ItemTemplate = new DataTemplate(publishedTemplate.LoadDataTemplate);

            var publishedGrid = new Grid();
            publishedGrid.Children.Add(publishedList);
            publishedGrid.Children.Add(CreateEmptyContent(translator, "ShowEmptyContentForPublished", "[NoPublishedBounties]", "[NoPublishedPublish]", GotoPublishPage));

            publishedTab = CreateTabItem(translator, "publishedTab", "[Published]", publishedGrid);
            tabView.Items.Add(publishedTab);

            acceptedList = CreateBountyList("acceptedList", "ShowEmptyContentForAccepted", "AcceptedBounties", "LoadMoreAcceptedCommand");
            var acceptedTemplate = new BountyItemTemplate { root = this };
            acceptedList.ItemTemplate = new DataTemplate(acceptedTemplate.LoadDataTemplate);

            var acceptedGrid = new Grid();
            acceptedGrid.Children.Add(acceptedList);
            acceptedGrid.Children.Add(CreateEmptyContent(translator, "ShowEmptyContentForAccepted", "[NoAcceptedBounties]", "[NoAcceptedSearch]", GotoSearchPage));

            acceptedTab = CreateTabItem(translator, "acceptedTab", "[Accepted]", acceptedGrid);
            tabView.Items.Add(acceptedTab);

            Content = new CustomShadowFrame
            {
                Padding = new Thickness(0d),
                Content = tabView
            };
        }

        /// <summary>
        /// Title binds through the translator indexer, so it follows language changes without
        /// rebuilding the tab.
        /// </summary>
        private SfTabItem CreateTabItem(Translator translator, string name, string titleKey, View content)
        {
            var tabItem = new SfTabItem
            {
                StyleId = name,
                TitleFontFamily = (OnPlatform<string>)FindStaticResource("Montserrat-Regular")
            };
            tabItem.SetBinding(SfTabItem.TitleProperty, new Binding(titleKey, source: translator));
            ((IDynamicResourceHandler)tabItem).SetDynamicResource(SfTabItem.SelectionColorProperty, "PrimaryColor");
            tabItem.SetValue(SfTabItem.TitleFontSizeProperty, 14d);
            ((IDynamicResourceHandler)tabItem).SetDynamicResource(SfTabItem.TitleFontColorProperty, "Gray-700");
            // The content is the Grid holding the list and its empty panel, so both switch
            // together with the tab.
            tabItem.SetValue(SfTabItem.ContentProperty, content);
            return tabItem;
        }

        /// <summary>
        /// Bindings here use paths on the page's BindingContext, so the named properties and
        /// commands must exist on whatever view model is assigned.
        /// </summary>
        private SfListView CreateBountyList(string name, string emptyFlagPath, string itemsPath, string loadMoreCommandPath)
        {
            var list = new SfListView
            {
                StyleId = name,
                Orientation = Syncfusion.ListView.XForms.Orientation.Vertical,
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                LoadMorePosition = Syncfusion.ListView.XForms.LoadMorePosition.Bottom,
                LoadMoreOption = Syncfusion.ListView.XForms.LoadMoreOption.AutoOnScroll
            };
            // IsBusy comes from the view model, the same flag that disables the page's buttons
            // elsewhere.
            list.SetBinding(SfListView.IsBusyProperty, "IsBusy");
            // The list and the empty-content panel bind the same flag with opposite sense, so
            // exactly one of them is visible in each tab.
            list.SetBinding(IsVisibleProperty, new Binding(emptyFlagPath, converter: (IValueConverter)FindStaticResource("BooleanNegateConverter")));
            list.SetBinding(SfListView.ItemsSourceProperty, itemsPath);
            // Both tabs route taps to the same NavigateDetail handler.
            list.ItemTapped += NavigateDetail;
            // Each tab binds its own command name, so published and accepted lists page
            // independently.
            list.SetBinding(SfListView.LoadMoreCommandProperty, loadMoreCommandPath);
            // Passes the list itself as the load-more parameter, so the bound command receives the
            // SfListView instance rather than an item.
            list.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: list));
            return list;
        }

        /// <summary>
        /// The button handler is attached once per call; calling this again for the same tab would
        /// add a second panel and handler.
        /// </summary>
        private StackLayout CreateEmptyContent(Translator translator, string emptyFlagPath, string messageKey, string buttonKey, EventHandler<EventArgs> clicked)
        {
            var emptyContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            emptyContent.SetBinding(IsVisibleProperty, emptyFlagPath);

            // Large icon label that draws the NoContent glyph from the page resources in the
            // FontAwesomeIcons font, coloured with PrimaryColor.
            emptyContent.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = (OnPlatform<string>)FindStaticResource("FontAwesomeIcons"),
                Text = (string)FindStaticResource("NoContent"),
                FontSize = 50d,
                TextColor = (Color)FindStaticResource("PrimaryColor")
            });

            var message = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 14d,
                TextColor = (Color)FindStaticResource("Gray-500")
            };
            message.SetBinding(Label.TextProperty, new Binding(messageKey, source: translator));
            emptyContent.Children.Add(message);

            var button = new SfButton
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0d, 5d, 0d, 0d),
                Style = (Style)FindStaticResource("SfButtonStyle"),
                WidthRequest = 130d
            };
            button.SetBinding(SfButton.TextProperty, new Binding(buttonKey, source: translator));
            // The published tab passes GotoPublishPage and the accepted tab passes GotoSearchPage,
            // so the empty-state button leads somewhere different in each tab.
            button.Clicked += clicked;
            emptyContent.Children.Add(button);

            return emptyContent;
        }

        /// <summary>
        /// Looks in the page's own dictionary first, then falls back to the application dictionary;
        /// the indexer throws KeyNotFoundException if neither holds the key, so every key used here
        /// must exist in one of them.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
