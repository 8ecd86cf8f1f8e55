/*
 * Builds in code the visual tree for one order row: a bold title, a grid split 2:1 with
 * caption/value lines on the left and action buttons on the right, and a thin separator. Captions
 * and button texts bind to keys on Translator.Instance, while values bind to the row's binding
 * context. Converters and styles are looked up first in the page's resources, then in the
 * application's. Buttons forward their clicks to handlers on the page held in root, so root must
 * be set before LoadDataTemplate runs.
 */
namespace RewardsApp.Views.Employee
{
    using System;
    using System.Collections.Generic;
    using RewardsApp.Controls;
    using RewardsApp.Resources;
    using RewardsApp.ViewModels.Employee;
    using Syncfusion.XForms.TabView;

    using RefreshView = Xamarin.Forms.RefreshView;
    using ScrollView = Xamarin.Forms.ScrollView;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using Syncfusion.XForms.Buttons;
    using Syncfusion.ListView.XForms;

    public partial class EmployeePage : ContentPage
    {
        private sealed partial class OrderItemTemplate
        {
            /// <summary>
            /// The page whose resources are searched first and whose handlers the buttons call; it
            /// is dereferenced without a null check, so it must be assigned before any template is
            /// loaded.
            /// </summary>
            internal EmployeePage root;

            /// <summary>
            /// Each call creates a fresh set of elements, so every row gets its own controls; the
            /// returned StackLayout is the row's root view.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var container = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10d, 10d),
                    Spacing = 10d
                };

                var titleLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontAttributes = FontAttributes.Bold
                };
                // Reads BountyTitle from the row's binding context; a long title is cut off at the
                // end instead of wrapping.
                titleLabel.SetBinding(Label.TextProperty, new Binding("BountyTitle"));
                // A dynamic resource, so the text follows any later change to the "Gray-Black"
                // entry.
                titleLabel.SetDynamicResource(Label.TextColorProperty, "Gray-Black");
                container.Children.Add(titleLabel);

                var grid = new Grid();
                // Two star columns share the width 2:1; for example, 300 units gives 200 to the
                // info stack and 100 to the buttons.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var infoStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                Grid.SetColumn(infoStack, 0);

                var statusLabel = CreateInfoLabel();
                statusLabel.FormattedText = CreateFormattedText(
                    "[OrderStatus]",
                    new Binding("Status"));
                infoStack.Children.Add(statusLabel);

                var createTimeLabel = CreateInfoLabel();
                createTimeLabel.FormattedText = CreateFormattedText(
                    "[OrderMoment]",
                    new Binding("CreateTime", converter: (IValueConverter)FindStaticResource("TimeStringConverter")));
                infoStack.Children.Add(createTimeLabel);

                var updateTimeLabel = CreateInfoLabel();
                updateTimeLabel.FormattedText = CreateFormattedText(
                    "[OrderUpdateMoment]",
                    new Binding("UpdateTime", converter: (IValueConverter)FindStaticResource("TimeStringConverter")));
                infoStack.Children.Add(updateTimeLabel);

                var employeeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start
                };
                // Visible only when ObjectToBooleanConverter turns EmployeeName into true; the
                // trade button uses the same test, while the assign button tests the same value
                // with ObjectToBooleanNegateConverter.
                employeeLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("EmployeeName", converter: (IValueConverter)FindStaticResource("ObjectToBooleanConverter")));
                employeeLabel.Style = (Style)FindStaticResource("LabelStyle");
                employeeLabel.FormattedText = CreateFormattedText(
                    "[OrderHandleEmployee]",
                    new Binding("EmployeeName"));
                infoStack.Children.Add(employeeLabel);

                grid.Children.Add(infoStack);

                var buttonStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 3d
                };
                Grid.SetColumn(buttonStack, 1);

                var bountyButton = CreateButton("[OrderBountyDetails]", "Blue");
                // Clicks go to the page's handler, so the template itself holds no order logic.
                bountyButton.Clicked += root.GotoBountyFromOrderButtonClicked;
                buttonStack.Children.Add(bountyButton);

                var tradeButton = CreateButton("[OrderTradeDetails]", "Green");
                tradeButton.Clicked += root.GotoTradeFromOrderButtonClicked;
                tradeButton.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("EmployeeName", converter: (IValueConverter)FindStaticResource("ObjectToBooleanConverter")));
                buttonStack.Children.Add(tradeButton);

                var assignButton = CreateButton("[IllHandle]", "PrimaryColor");
                assignButton.Clicked += root.AssignOrderToSelfButtonClicked;
                assignButton.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("EmployeeName", converter: (IValueConverter)FindStaticResource("ObjectToBooleanNegateConverter")));
                buttonStack.Children.Add(assignButton);

                grid.Children.Add(buttonStack);
                container.Children.Add(grid);

                var separator = new BoxView
                {
                    Color = Color.Gray,
                    HeightRequest = 1d,
                    Opacity = 0.5,
                    HorizontalOptions = LayoutOptions.Fill
                };
                container.Children.Add(separator);

                return container;
            }

            private Label CreateInfoLabel()
            {
                return new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Style = (Style)FindStaticResource("LabelStyle")
                };
            }

            /// <summary>
            /// Returns two spans shown inline: the translated caption, then the bound value, with
            /// no separator added between them; it is static because it needs no resource lookup.
            /// </summary>
            private static FormattedString CreateFormattedText(string captionKey, Binding valueBinding)
            {
                var captionSpan = new Span();
                // Bracketed keys such as "[OrderStatus]" are indexer paths, so the caption is read
                // from Translator.Instance's indexer rather than from the row.
                captionSpan.SetBinding(Span.TextProperty, new Binding(captionKey, source: Translator.Instance));

                var valueSpan = new Span();
                valueSpan.SetBinding(Span.TextProperty, valueBinding);

                var formattedText = new FormattedString();
                formattedText.Spans.Add(captionSpan);
                formattedText.Spans.Add(valueSpan);
                return formattedText;
            }

            private SfButton CreateButton(string textKey, string backgroundColorKey)
            {
                var button = new SfButton();
                button.SetBinding(SfButton.TextProperty, new Binding(textKey, source: Translator.Instance));
                // Disables every button while the row context's IsBusy is true:
                // BooleanNegateConverter maps IsBusy true to IsEnabled false.
                button.SetBinding(VisualElement.IsEnabledProperty,
                    new Binding("IsBusy", converter: (IValueConverter)FindStaticResource("BooleanNegateConverter")));
                button.Style = (Style)FindStaticResource("SfButtonStyle");
                // backgroundColorKey names a resource such as "Blue" rather than a color value,
                // and the dynamic binding applies later changes to that entry.
                button.SetDynamicResource(SfButton.BackgroundColorProperty, backgroundColorKey);
                return button;
            }

            /// <summary>
            /// Mirrors StaticResource lookup: the page dictionary first, then Application.Current;
            /// the first match wins, so a page key shadows an application key of the same name.
            /// </summary>
            private object FindStaticResource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }

                // When Application.Current is null, the null-conditional makes this test false and
                // the lookup falls through to the exception.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }

                // There is no fallback value, so a missing key aborts creation of the whole row.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
