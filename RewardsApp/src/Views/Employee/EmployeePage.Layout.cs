/*
 * Builds the employee hub as a four-tab view covering real-name audits, bounty audits, orders and
 * reports. Each tab is a padded Grid holding one SfListView. ConfigureListView binds each list to
 * a view-model collection. The last three lists also go through ConfigureLoadMore, and only the
 * first two handle item taps. Resources are filled before any GetStaticResource call, because that
 * lookup reads the page dictionary first.
 */
using RewardsApp.Controls;
using RewardsApp.Converters;
using RewardsApp.Resources;
using RewardsApp.ViewModels.Employee;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Employee
{
    public partial class EmployeePage : ContentPage
    {
        private SfTabItem realNameAuditTab;
        private SfTabItem auditTab;
        private SfTabItem ordersTab;
        private SfTabItem reportsTab;
        /// <summary>
        /// The only list without load-more paging; it shows whatever AuditingRequests holds.
        /// </summary>
        private SfListView realNameAuditingList;
        private SfListView auditingBountyList;
        private SfListView ordersList;
        private SfListView reportsList;

        /// <summary>
        /// Page resources must be set before anything calls GetStaticResource, which reads them
        /// first.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("TimeStringConverter", new TimeStringConverter());
            resources.Add("ObjectToBooleanConverter", new ObjectToBooleanConverter());
            resources.Add("ObjectToBooleanNegateConverter", new ObjectToBooleanNegateConverter());
            resources.Add("BooleanNegateConverter", new BooleanNegateConverter());

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900") });
            resources.Add("LabelStyle", labelStyle);

            var buttonStyle = new Style(typeof(SfButton));
            buttonStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-White") });
            buttonStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4) });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = GetStaticResource("Montserrat-SemiBold") });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.BorderWidthProperty, Value = 0d });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 11d });
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d });
            buttonStyle.Setters.Add(new Setter { Property = SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            resources.Add("SfButtonStyle", buttonStyle);

            BackgroundColor = (Color)GetStaticResource("Gray-White");
            SetBinding(Page.TitleProperty, new Binding("[EmployeeHub]", source: Translator.Instance));

            var tabView = new SfTabView
            {
                VisibleHeaderCount = 3,
                TabHeaderPosition = TabHeaderPosition.Top
            };
            var selectionIndicator = new SelectionIndicatorSettings { StrokeThickness = 3 };
            ((IDynamicResourceHandler)selectionIndicator).SetDynamicResource(SelectionIndicatorSettings.ColorProperty, "PrimaryColor");
            tabView.SelectionIndicatorSettings = selectionIndicator;

            realNameAuditTab = new SfTabItem();
            ConfigureTabItem(realNameAuditTab, "[RealNameAudit]");
            realNameAuditingList = new SfListView();
            ConfigureListView(realNameAuditingList, "AuditingRequests", AutoFitMode.Height);
            realNameAuditingList.ItemTapped += GotoRealNameAuditDetailPage;
            realNameAuditingList.ItemTemplate = CreateRealNameAuditingTemplate();
            realNameAuditTab.Content = new Grid { Padding = new Thickness(10), Children = { realNameAuditingList } };
            tabView.Items.Add(realNameAuditTab);

            auditTab = new SfTabItem();
            ConfigureTabItem(auditTab, "[Audit]");
            auditingBountyList = new SfListView();
            ConfigureListView(auditingBountyList, "AuditingBounties", AutoFitMode.Height);
            auditingBountyList.ItemTapped += GotoDetailPage;
            ConfigureLoadMore(auditingBountyList);
            auditingBountyList.ItemTemplate = CreateAuditingBountyTemplate();
            auditTab.Content = new Grid { Padding = new Thickness(10), Children = { auditingBountyList } };
            tabView.Items.Add(auditTab);

            ordersTab = new SfTabItem();
            ConfigureTabItem(ordersTab, "[Order]");
            ordersList = new SfListView();
            ConfigureListView(ordersList, "Orders", AutoFitMode.DynamicHeight);
            ConfigureLoadMore(ordersList);
            ordersList.ItemTemplate = new DataTemplate(new OrderItemTemplate { root = this }.LoadDataTemplate);
            ordersTab.Content = new Grid { Padding = new Thickness(10), Children = { ordersList } };
            tabView.Items.Add(ordersTab);

            reportsTab = new SfTabItem();
            ConfigureTabItem(reportsTab, "[EmployeeReport]");
            reportsList = new SfListView();
            ConfigureListView(reportsList, "Reports", AutoFitMode.DynamicHeight);
            ConfigureLoadMore(reportsList);
            reportsList.ItemTemplate = CreateReportItemTemplate();
            reportsTab.Content = new Grid { Padding = new Thickness(10), Children = { reportsList } };
            tabView.Items.Add(reportsTab);

            Content = new CustomShadowFrame
            {
                Padding = new Thickness(10, 0),
                Content = tabView
            };
        }

        private object GetStaticResource(string key)
        {
            // Page resources are checked first, then application resources. The application
            // indexer throws KeyNotFoundException when neither holds the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private void ConfigureTabItem(SfTabItem tabItem, string titleKey)
        {
            // The binding targets the translator's indexer, so titles follow a language change
            // without rebuilding the tab.
            tabItem.SetBinding(SfTabItem.TitleProperty, new Binding(titleKey, source: Translator.Instance));
            tabItem.SetDynamicResource(SfTabItem.SelectionColorProperty, "PrimaryColor");
            // The resource must be an OnPlatform<string>, or the cast throws InvalidCastException.
            tabItem.TitleFontFamily = (OnPlatform<string>)GetStaticResource("Montserrat-Regular");
            tabItem.SetValue(SfTabItem.TitleFontSizeProperty, 14d);
            tabItem.SetDynamicResource(SfTabItem.TitleFontColorProperty, "Gray-700");
        }

        private static void ConfigureListView(SfListView listView, string itemsPath, AutoFitMode autoFitMode)
        {
            // The path is resolved against the page's BindingContext, so the view model must
            // expose this collection.
            listView.SetBinding(SfListView.ItemsSourceProperty, new Binding(itemsPath));
            listView.Orientation = Syncfusion.ListView.XForms.Orientation.Vertical;
            listView.AutoFitMode = autoFitMode;
            // SingleDeselect lets at most one row be selected, and tapping the selected row clears
            // it.
            listView.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.SingleDeselect;
        }

        private static void ConfigureLoadMore(SfListView listView)
        {
            // Called after ConfigureListView, which has already bound the items; this only adds
            // paging.
            listView.LoadMorePosition = LoadMorePosition.Bottom;
            // Loading starts automatically when scrolling reaches the bottom.
            listView.LoadMoreOption = LoadMoreOption.AutoOnScroll;
            listView.SetBinding(SfListView.LoadMoreCommandProperty, new Binding("LoadMoreCommand"));
            // Passing the list view itself as the parameter lets the one LoadMoreCommand shared by
            // three lists tell which list to extend.
            listView.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: listView));
        }
    }
}
