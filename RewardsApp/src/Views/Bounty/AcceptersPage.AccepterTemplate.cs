/*
 * Builds, in code, the row view a list uses to show one accepter: a header with name, credit and
 * two status chips, then accept time, trade status, four action buttons and a thin separator. Each
 * changing text is a binding. Fixed captions bind to the Translator singleton, and values bind to
 * the row's binding context, passed through converters that are looked up by resource key. Every
 * builder here reads styles, colors and converters through FindResource, which checks the page's
 * resources before the application's, so a page entry overrides an application entry with the same
 * key. Button clicks go to handlers on the page.
 */
using System;
using System.Collections.Generic;

using RewardsApp.Models;
using RewardsApp.Resources;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace RewardsApp.Views.Bounty
{
    /// <summary>
    /// Page to display the list of accepters.
    /// </summary>
    public partial class AcceptersPage : ContentPage
    {
        #region methods

        /// <summary>
        /// Creates the view that shows one accepter in the list.
        /// </summary>
        /// <returns>The accepter view.</returns>
        private View CreateAccepterView()
        {
            // The name truncates at its tail, so a long name cannot push the credit label and
            // chips out of the single horizontal header row.
            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindResource("Gray-Black"),
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");

            var creditText = new FormattedString();
            // The caption and value spans share one FormattedString, so they render as a single
            // label. The credit span has no converter, so it shows Credit in its default string
            // form.
            creditText.Spans.Add(CreateTranslatedSpan("[Credit]"));
            creditText.Spans.Add(CreateBoundSpan("Credit", null));

            // EndAndExpand gives this label the spare header width and places it to the right of
            // the name. NoWrap keeps the credit on one line.
            var creditLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindResource("Gray-Black"),
                LineBreakMode = LineBreakMode.NoWrap,
                FormattedText = creditText,
            };

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
            };
            headerLayout.Children.Add(nameLabel);
            headerLayout.Children.Add(creditLabel);
            // Both chips bind their visibility to AcceptStatus but through different converters,
            // so each converter decides alone whether its chip shows.
            headerLayout.Children.Add(CreateStatusChip("[Abandoned]", "AcceptStatusToIsAbandonedConverter"));
            headerLayout.Children.Add(CreateStatusChip("[Rejected]", "AcceptStatusToIsRejectedConverter"));

            var acceptTimeText = new FormattedString();
            acceptTimeText.Spans.Add(CreateTranslatedSpan("[AcceptMoment]"));
            acceptTimeText.Spans.Add(CreateBoundSpan("AcceptTime", "TimeStringConverter"));

            var acceptTimeLabel = new Label
            {
                Style = (Style)FindResource("LabelStyle"),
                FormattedText = acceptTimeText,
            };

            var tradeStatusText = new FormattedString();
            tradeStatusText.Spans.Add(CreateTranslatedSpan("[CurrentTradeStatus]"));
            tradeStatusText.Spans.Add(CreateBoundSpan("TradeStatus", "TradeStatusConverter"));

            var tradeStatusLabel = new Label
            {
                Style = (Style)FindResource("LabelStyle"),
                FormattedText = tradeStatusText,
            };

            var viewTradeButton = CreateActionButton("[ViewTrade]", CheckTradeButtonClicked);
            // Unlike the other buttons, which bind straight to boolean properties, this one gets
            // its visibility by passing TradeId through ObjectToBooleanConverter.
            viewTradeButton.SetBinding(IsVisibleProperty, new Binding("TradeId", converter: (IValueConverter)FindResource("ObjectToBooleanConverter")));

            var startTradeButton = CreateActionButton("[StartTrade]", StartTradeButtonClicked);
            // Start and reject both bind to CanTradeBeOpened, so they appear and disappear
            // together. Abandon follows CanTradeBeCanceled instead.
            startTradeButton.SetBinding(IsVisibleProperty, "CanTradeBeOpened");

            var rejectAccepterButton = CreateActionButton("[RejectAccepter]", RejectAcceptionButtonClicked);
            rejectAccepterButton.SetBinding(IsVisibleProperty, "CanTradeBeOpened");

            var abandonAcceptionButton = CreateActionButton("[AbandonAcception]", CancelAcceptionButtonClicked);
            abandonAcceptionButton.SetBinding(IsVisibleProperty, "CanTradeBeCanceled");

            var buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 20,
            };
            buttonsLayout.Children.Add(viewTradeButton);
            buttonsLayout.Children.Add(startTradeButton);
            buttonsLayout.Children.Add(rejectAccepterButton);
            buttonsLayout.Children.Add(abandonAcceptionButton);

            var detailsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
            };
            detailsLayout.Children.Add(acceptTimeLabel);
            detailsLayout.Children.Add(tradeStatusLabel);
            detailsLayout.Children.Add(buttonsLayout);

            // This one-unit, half-transparent bar is added last to the root layout, so it draws a
            // divider under each row.
            var separator = new BoxView
            {
                Color = Color.Gray,
                HeightRequest = 1,
                Opacity = 0.5,
                HorizontalOptions = LayoutOptions.Fill,
            };

            var rootLayout = new StackLayout
            {
                Padding = new Thickness(10),
            };
            rootLayout.Children.Add(headerLayout);
            rootLayout.Children.Add(detailsLayout);
            rootLayout.Children.Add(separator);

            return rootLayout;
        }

        /// <summary>
        /// Creates a span showing a translated text.
        /// </summary>
        /// <param name="translationPath">Path of the text in the translator.</param>
        /// <returns>The span.</returns>
        private Span CreateTranslatedSpan(string translationPath)
        {
            var span = new Span();
            // The path is evaluated against Translator.Instance rather than the row's binding
            // context, so the caption ignores the accepter and follows the translator's own change
            // notifications.
            span.SetBinding(Span.TextProperty, new Binding(translationPath, source: Translator.Instance));
            return span;
        }

        /// <summary>
        /// Creates a span bound to a property of the accepter.
        /// </summary>
        /// <param name="path">Path of the property.</param>
        /// <param name="converterKey">Resource key of the converter, or null.</param>
        /// <returns>The span.</returns>
        private Span CreateBoundSpan(string path, string converterKey)
        {
            // A null key means no converter. Any other key is resolved through FindResource, so a
            // key missing from both dictionaries fails here.
            var converter = converterKey == null ? null : (IValueConverter)FindResource(converterKey);
            var span = new Span();
            // No source is set, so the path resolves against the binding context the list assigns
            // to each row.
            span.SetBinding(Span.TextProperty, new Binding(path, converter: converter));
            return span;
        }

        /// <summary>
        /// Creates a chip showing an acceptance status.
        /// </summary>
        /// <param name="translationPath">Path of the chip text in the translator.</param>
        /// <param name="converterKey">Resource key of the visibility converter.</param>
        /// <returns>The chip.</returns>
        private SfChip CreateStatusChip(string translationPath, string converterKey)
        {
            // Disabling the chip keeps it as a display-only badge that does not react to taps.
            var chip = new SfChip
            {
                TextColor = (Color)FindResource("Gray-White"),
                BackgroundColor = (Color)FindResource("PrimaryDarkColor"),
                Padding = new Thickness(0),
                FontSize = 10,
                CornerRadius = new Thickness(4),
                IsEnabled = false,
            };
            // The chip's text is set through SfButton.TextProperty.
            chip.SetBinding(SfButton.TextProperty, new Binding(translationPath, source: Translator.Instance));
            // Visibility comes from the row's AcceptStatus as mapped by the named converter.
            chip.SetBinding(IsVisibleProperty, new Binding("AcceptStatus", converter: (IValueConverter)FindResource(converterKey)));
            return chip;
        }

        /// <summary>
        /// Creates a trade action button.
        /// </summary>
        /// <param name="translationPath">Path of the button text in the translator.</param>
        /// <param name="clicked">Click handler.</param>
        /// <returns>The button.</returns>
        private SfButton CreateActionButton(string translationPath, EventHandler<EventArgs> clicked)
        {
            var button = new SfButton
            {
                Style = (Style)FindResource("SfGradientButtonStyle"),
            };
            button.SetBinding(SfButton.TextProperty, new Binding(translationPath, source: Translator.Instance));
            // Every row's button of this kind subscribes the same page handler, which receives the
            // clicked button as its sender.
            button.Clicked += clicked;
            return button;
        }

        /// <summary>
        /// Looks up a resource on the page and then in the application.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <returns>The resource.</returns>
        private object FindResource(string key)
        {
            // The null check covers a page with no resource dictionary. In that case, or when the
            // key is absent, lookup falls through to the application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The ResourceDictionary indexer throws for an unknown key rather than returning null,
            // so every key passed in must exist in one of the two dictionaries.
            return Application.Current.Resources[key];
        }

        #endregion
    }
}
