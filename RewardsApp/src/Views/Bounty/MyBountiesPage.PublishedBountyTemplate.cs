/*
 * Builds in code the visual layout of one row in the published-bounties list. The row has a
 * coloured strip driven by the amount, beside four stacked labels: amount with title, publish
 * time, status and audit result. Each label except the first starts with a caption bound through
 * an indexer on Translator.Instance, followed by a value converted from the row's data. Fonts,
 * colours and converters come from FindResource, which searches the owning page's resources first
 * and then the application's resources.
 */
using RewardsApp.Resources;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using Syncfusion.Licensing;
using System.Runtime.CompilerServices;
using RewardsApp.Models;

namespace RewardsApp.Views.Bounty
{
    public partial class MyBountiesPage : ContentPage
    {
        private sealed partial class PublishedBountyTemplate
        {
            /// <summary>
            /// The page whose Resources dictionary is searched first. If it is null, the type check
            /// in FindResource skips it, and lookups go straight to application resources.
            /// </summary>
            internal MyBountiesPage root;

            /// <summary>
            /// Resources are looked up on the page that shows the row.
            /// </summary>
            private object[] parentValues => new object[] { root };

            /// <summary>
            /// Creates a new, unshared tree on each call. Bindings without an explicit source
            /// resolve against the BindingContext that the row inherits, so Amount, Title,
            /// PublishTime, Status and AuditPass are read from the bound item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Frame frame = new Frame
                {
                    Margin = new Thickness(0.0),
                    Padding = new Thickness(0.0)
                };
                // The strip colour comes from Amount through a converter held in resources. The
                // cast throws if that resource is not an IValueConverter.
                frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Amount", converter: (IValueConverter)FindResource("NumberToColorConverter")));
                // Spanning all four rows of the 5-unit column 0 turns the frame into a thin
                // vertical bar running the full height of the text.
                Grid.SetRowSpan(frame, 4);
                Grid.SetColumn(frame, 0);

                Span amountSpan = new Span();
                // The format puts the currency sign after the number. With the space span and the
                // title that follow, Amount 50 and Title "Fix bug" read "50￥ Fix bug".
                amountSpan.SetBinding(Span.TextProperty, new Binding("Amount", stringFormat: "{0}￥"));
                Span titleSpan = new Span();
                titleSpan.SetBinding(Span.TextProperty, new Binding("Title"));
                Label titleLabel = new Label
                {
                    FontFamily = (OnPlatform<string>)FindResource("Montserrat-Medium"),
                    TextColor = (Color)FindResource("Gray-900"),
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            amountSpan,
                            new Span { Text = " " },
                            titleSpan
                        }
                    }
                };
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 1);

                Span publishCaptionSpan = new Span();
                // The bracketed path calls the indexer of Translator.Instance with the key
                // PublishMoment, so this caption comes from the translator and not from the row
                // item.
                publishCaptionSpan.SetBinding(Span.TextProperty, new Binding("[PublishMoment]", source: Translator.Instance));
                Span publishTimeSpan = new Span();
                // PublishTime is turned into display text by the converter registered under
                // TimeStringConverter.
                publishTimeSpan.SetBinding(Span.TextProperty, new Binding("PublishTime", converter: (IValueConverter)FindResource("TimeStringConverter")));
                Label publishTimeLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (OnPlatform<string>)FindResource("Montserrat-Medium"),
                    FontSize = 10,
                    TextColor = (Color)FindResource("Gray-700"),
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            publishCaptionSpan,
                            publishTimeSpan
                        }
                    }
                };
                Grid.SetColumn(publishTimeLabel, 1);
                Grid.SetRow(publishTimeLabel, 1);

                Span statusCaptionSpan = new Span();
                statusCaptionSpan.SetBinding(Span.TextProperty, new Binding("[MyBountyStatus]", source: Translator.Instance));
                Span statusSpan = new Span();
                // Status is shown through BountyStatusConverter, and the caption before it is
                // localised the same way as the publish caption.
                statusSpan.SetBinding(Span.TextProperty, new Binding("Status", converter: (IValueConverter)FindResource("BountyStatusConverter")));
                Label statusLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (OnPlatform<string>)FindResource("Montserrat-Medium"),
                    FontSize = 10,
                    TextColor = (Color)FindResource("Gray-700"),
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            statusCaptionSpan,
                            statusSpan
                        }
                    }
                };
                Grid.SetColumn(statusLabel, 1);
                Grid.SetRow(statusLabel, 2);

                Span auditCaptionSpan = new Span();
                auditCaptionSpan.SetBinding(Span.TextProperty, new Binding("[MyBountyAuditStatus]", source: Translator.Instance));
                Span auditSpan = new Span();
                // AuditPass is turned into readable text by BountyAuditStatusConverter.
                auditSpan.SetBinding(Span.TextProperty, new Binding("AuditPass", converter: (IValueConverter)FindResource("BountyAuditStatusConverter")));
                Label auditLabel = new Label
                {
                    FontFamily = (OnPlatform<string>)FindResource("Montserrat-Medium"),
                    FontSize = 10,
                    TextColor = (Color)FindResource("Gray-700"),
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            auditCaptionSpan,
                            auditSpan
                        }
                    }
                };
                Grid.SetColumn(auditLabel, 1);
                Grid.SetRow(auditLabel, 3);

                // Four Auto rows stack the labels in rows 0 to 3 at their natural height. Column 0
                // is a fixed 5 units for the strip, and column 1 takes all remaining width. The
                // bottom margin is 0, so the separator sits directly under the last label.
                Grid grid = new Grid
                {
                    Margin = new Thickness(10.0, 10.0, 10.0, 0.0),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(5, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };
                grid.Children.Add(frame);
                grid.Children.Add(titleLabel);
                grid.Children.Add(publishTimeLabel);
                grid.Children.Add(statusLabel);
                grid.Children.Add(auditLabel);

                // Wraps the grid with a 1-unit, half-transparent grey BoxView that fills the width
                // and acts as the divider between rows.
                return new StackLayout
                {
                    Children =
                    {
                        grid,
                        new BoxView
                        {
                            Color = Color.Gray,
                            HeightRequest = 1.0,
                            Opacity = 0.5,
                            HorizontalOptions = LayoutOptions.Fill
                        }
                    }
                };
            }

            /// <summary>
            /// Looks up a key in the parents first, in order, and then in
            /// Application.Current.Resources. The first dictionary that holds the key wins, so a
            /// page resource hides an application resource with the same key.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }
                // Checking each object for null lets lookups still reach application resources
                // when the page supplied nothing.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                {
                    return appValue;
                }
                // A missing key throws while the row is being built, with the key as the message,
                // instead of leaving a property unset.
                throw new KeyNotFoundException(key);
            }
        }
    }
}
