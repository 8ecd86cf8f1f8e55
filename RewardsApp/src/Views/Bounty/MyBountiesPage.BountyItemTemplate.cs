/*
 * Builds, in code, the view used for each entry in the page's bounty list: a vertical stack
 * holding a three-row grid and a thin separator line. LoadDataTemplate gets its converters from
 * the owning page's Resources through the root field, so root must be set before it is called.
 * Fonts and colours come from application-wide resources. The item text is bound to Amount, Title,
 * AcceptTime and Status, and the captions come from Translator.Instance, so one template serves
 * any item.
 */
using RewardsApp.Resources;
using System;
using Xamarin.Forms;

namespace RewardsApp.Views.Bounty
{
    public partial class MyBountiesPage : ContentPage
    {
        private sealed partial class BountyItemTemplate
        {
            /// <summary>
            /// The owning page, whose Resources supply the three converters; if it is null,
            /// LoadDataTemplate throws a NullReferenceException when it reads root.Resources.
            /// </summary>
            internal MyBountiesPage root;

            /// <summary>
            /// Builds a fresh view tree on each call and sets no BindingContext, so its bindings
            /// resolve against whatever context the returned view later receives.
            /// </summary>
            internal object LoadDataTemplate()
            {
                StackLayout layout = new StackLayout();

                Grid grid = new Grid
                {
                    Margin = new Thickness(10, 10, 10, 0)
                };

                // The three auto-height rows hold the title, the accept time and the status, each
                // sized to its label.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Column 0 is a fixed 5 units wide and holds the colour bar; column 1 takes the
                // remaining width for the text.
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

                Label titleLabel = new Label();
                // The resource must really be an OnPlatform<string>, otherwise this cast throws an
                // InvalidCastException.
                titleLabel.FontFamily = (OnPlatform<string>)Application.Current.Resources["Montserrat-Medium"];
                titleLabel.TextColor = (Color)Application.Current.Resources["Gray-900"];
                titleLabel.FontSize = 13;
                titleLabel.FontAttributes = FontAttributes.Bold;
                // The title stays on one line and is cut off at the end when it is too long.
                titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
                FormattedString titleString = new FormattedString();
                Span amountSpan = new Span();
                // For Amount 50 the three spans read "50￥", " ", then the title, for example "50￥
                // Weekly task".
                amountSpan.SetBinding(Span.TextProperty, new Binding("Amount", stringFormat: "{0}￥"));
                titleString.Spans.Add(amountSpan);
                Span spaceSpan = new Span();
                spaceSpan.Text = " ";
                titleString.Spans.Add(spaceSpan);
                Span titleSpan = new Span();
                titleSpan.SetBinding(Span.TextProperty, new Binding("Title"));
                titleString.Spans.Add(titleSpan);
                titleLabel.FormattedText = titleString;

                grid.Children.Add(titleLabel, 1, 0);

                Label acceptTimeLabel = new Label();
                acceptTimeLabel.VerticalTextAlignment = TextAlignment.Center;
                acceptTimeLabel.FontFamily = (OnPlatform<string>)Application.Current.Resources["Montserrat-Medium"];
                acceptTimeLabel.FontSize = 10;
                // Unlike the title colour, which is copied once from the resources, this colour
                // follows later changes to the "Gray-700" resource.
                acceptTimeLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
                FormattedString acceptString = new FormattedString();
                Span acceptCaptionSpan = new Span();
                // The indexer path looks up the "AcceptMoment" key on Translator.Instance, and no
                // span separates this caption from the converted time.
                acceptCaptionSpan.SetBinding(Span.TextProperty, new Binding("[AcceptMoment]", source: Translator.Instance));
                acceptString.Spans.Add(acceptCaptionSpan);
                Span acceptTimeSpan = new Span();
                acceptTimeSpan.SetBinding(Span.TextProperty, new Binding("AcceptTime", converter: (IValueConverter)root.Resources["TimeStringConverter"]));
                acceptString.Spans.Add(acceptTimeSpan);

                acceptTimeLabel.FormattedText = acceptString;

                grid.Children.Add(acceptTimeLabel, 1, 1);

                Label statusLabel = new Label();
                statusLabel.VerticalTextAlignment = TextAlignment.Center;
                statusLabel.FontFamily = (OnPlatform<string>)Application.Current.Resources["Montserrat-Medium"];
                statusLabel.FontSize = 10;
                statusLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
                FormattedString statusString = new FormattedString();
                Span statusCaptionSpan = new Span();
                statusCaptionSpan.SetBinding(Span.TextProperty, new Binding("[MyBountyStatus]", source: Translator.Instance));
                statusString.Spans.Add(statusCaptionSpan);
                Span statusSpan = new Span();
                // BountyStatusConverter turns the raw Status value into the text shown after the
                // caption.
                statusSpan.SetBinding(Span.TextProperty, new Binding("Status", converter: (IValueConverter)root.Resources["BountyStatusConverter"]));
                statusString.Spans.Add(statusSpan);
                statusLabel.FormattedText = statusString;

                grid.Children.Add(statusLabel, 1, 2);
                layout.Children.Add(grid);

                // The separator sits below the grid, outside its margin, so it spans the full
                // width of the stack.
                var separator = new BoxView
                {
                    Color = Color.Gray,
                    HeightRequest = 1,
                    Opacity = 0.5,
                    HorizontalOptions = LayoutOptions.Fill
                };
                layout.Children.Add(separator);

                // The returned stack holds exactly two children: the grid, then the separator.
                return layout;
            }
        }
    }
}
