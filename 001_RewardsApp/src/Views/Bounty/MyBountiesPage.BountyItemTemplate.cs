using RewardsApp.Resources;
using System;
using Xamarin.Forms;

namespace RewardsApp.Views.Bounty
{
    public partial class MyBountiesPage : ContentPage
    {
        private sealed partial class BountyItemTemplate
        {
            internal MyBountiesPage root;

            /// <summary>
            /// Builds one bounty row: a three-row grid with an amount-coloured bar on the left and
            /// three caption lines on the right, followed by a divider. Called once per item, so
            /// every binding here resolves against that item's context.
            /// </summary>
            internal object LoadDataTemplate()
            {
                StackLayout layout = new StackLayout();

                Grid grid = new Grid
                {
                    Margin = new Thickness(10, 10, 10, 0)
                };

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                Frame frame = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };
                // The bar colour is derived from the item's Amount by the page's
                // NumberToColorConverter.
                frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Amount", converter: (IValueConverter)root.Resources["NumberToColorConverter"]));

                grid.Children.Add(frame, 0, 0);
                // Spanning all three rows lets the 5-unit bar run the full height of the entry;
                // the span is set after adding, which sets a span of one.
                Grid.SetRowSpan(frame, 3);

                Label label = new Label();
                label.FontFamily = (OnPlatform<string>)Application.Current.Resources["Montserrat-Medium"];
                label.TextColor = (Color)Application.Current.Resources["Gray-900"];
                label.FontSize = 13;
                label.FontAttributes = FontAttributes.Bold;
                label.LineBreakMode = LineBreakMode.TailTruncation;
                FormattedString titleString = new FormattedString();
                Span span = new Span();
                // With an Amount of 50 this span reads "50￥".
                span.SetBinding(Span.TextProperty, new Binding("Amount", stringFormat: "{0}￥"));
                titleString.Spans.Add(span);
                Span spaceSpan = new Span();
                spaceSpan.Text = " ";
                titleString.Spans.Add(spaceSpan);
                Span titleSpan = new Span();
                titleSpan.SetBinding(Span.TextProperty, new Binding("Title"));
                titleString.Spans.Add(titleSpan);
                label.FormattedText = titleString;

                grid.Children.Add(label, 1, 0);

                Label label2 = new Label();
                label2.VerticalTextAlignment = TextAlignment.Center;
                label2.FontFamily = (OnPlatform<string>)Application.Current.Resources["Montserrat-Medium"];
                label2.FontSize = 10;
                // A dynamic resource, unlike the fixed Gray-900 on the title, follows later
                // changes to the resource.
                label2.SetDynamicResource(Label.TextColorProperty, "Gray-700");
                FormattedString acceptString = new FormattedString();
                Span span2 = new Span();
                // The caption is bound to the Translator indexer rather than to the item, so it
                // updates when the language changes while the time span still follows the item.
                span2.SetBinding(Span.TextProperty, new Binding("[AcceptMoment]", source: Translator.Instance));
                acceptString.Spans.Add(span2);
                Span acceptTimeSpan = new Span();
                acceptTimeSpan.SetBinding(Span.TextProperty, new Binding("AcceptTime", converter: (IValueConverter)root.Resources["TimeStringConverter"]));
                acceptString.Spans.Add(acceptTimeSpan);

                label2.FormattedText = acceptString;

                grid.Children.Add(label2, 1, 1);

                Label label3 = new Label();
                label3.VerticalTextAlignment = TextAlignment.Center;
                label3.FontFamily = (OnPlatform<string>)Application.Current.Resources["Montserrat-Medium"];
                label3.FontSize = 10;
                label3.SetDynamicResource(Label.TextColorProperty, "Gray-700");
                FormattedString statusString = new FormattedString();
                Span span3 = new Span();
                // The same pattern as the acceptance line: a localised caption, then the item's
                // Status passed through BountyStatusConverter.
                span3.SetBinding(Span.TextProperty, new Binding("[MyBountyStatus]", source: Translator.Instance));
                statusString.Spans.Add(span3);
                Span statusSpan = new Span();
                statusSpan.SetBinding(Span.TextProperty, new Binding("Status", converter: (IValueConverter)root.Resources["BountyStatusConverter"]));
                statusString.Spans.Add(statusSpan);
                label3.FormattedText = statusString;

                grid.Children.Add(label3, 1, 2);
                layout.Children.Add(grid);

                // Added after the grid inside the outer stack, so the divider sits below each
                // entry.
                var secondSeperation = new BoxView
                {
                    Color = Color.Gray,
                    HeightRequest = 1,
                    Opacity = 0.5,
                    HorizontalOptions = LayoutOptions.Fill
                };
                layout.Children.Add(secondSeperation);

                return layout;
            }
        }
    }
}
