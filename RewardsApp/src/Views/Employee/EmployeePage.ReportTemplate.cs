/*
 * Builds, in code, the row template for a list of reports on the employee page. Each row shows the
 * reported bounty's title, a column of captioned detail labels and a column of action buttons.
 * Caption and button texts are bound to Translator.Instance, and values are bound to the row item.
 * Styles, converters and colours come through FindTemplateResource, which checks the page's
 * resources before the application's. The buttons call the page's own click handlers.
 */
namespace RewardsApp.Views.Employee {
    using System;
    using RewardsApp.Resources;
    using Syncfusion.XForms.Buttons;
    using Xamarin.Forms;
    
    public partial class EmployeePage : Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// The factory lambda runs for each realized item, so every row gets its own controls.
        /// Bindings without a source resolve against that row's BindingContext.
        /// </summary>
        private DataTemplate CreateReportItemTemplate() {
            return new DataTemplate(() => {
                // Keys such as "[ReportStatus]" are indexer paths, so the caption reads
                // Translator.Instance[key]. The value span follows it in the same label, giving
                // the text as caption then value.
                Label CreateCaptionLabel(string captionKey, BindingBase valueBinding) {
                    var captionSpan = new Span();
                    captionSpan.SetBinding(Span.TextProperty, new Binding(captionKey, source: Translator.Instance));
                    var valueSpan = new Span();
                    valueSpan.SetBinding(Span.TextProperty, valueBinding);
                    var formattedText = new FormattedString();
                    formattedText.Spans.Add(captionSpan);
                    formattedText.Spans.Add(valueSpan);
                    // If "LabelStyle" is not found, the lookup yields null and the label keeps its
                    // default style.
                    return new Label {
                        HorizontalOptions = LayoutOptions.Start,
                        Style = (Style)FindTemplateResource("LabelStyle"),
                        FormattedText = formattedText
                    };
                }

                // A null visibilityConverterKey leaves IsVisible unbound, so that button is always
                // shown. The other three buttons depend on EmployeeName.
                SfButton CreateReportButton(string textKey, EventHandler<EventArgs> clicked, string visibilityConverterKey, string colorKey) {
                    var button = new SfButton();
                    button.SetBinding(SfButton.TextProperty, new Binding(textKey, source: Translator.Instance));
                    // Enabled state comes from IsBusy on the row's binding context, passed through
                    // the converter stored under "BooleanNegateConverter".
                    button.SetBinding(VisualElement.IsEnabledProperty,
                        new Binding("IsBusy", converter: (IValueConverter)FindTemplateResource("BooleanNegateConverter")));
                    button.Clicked += clicked;
                    if (visibilityConverterKey != null) {
                        button.SetBinding(VisualElement.IsVisibleProperty,
                            new Binding("EmployeeName", converter: (IValueConverter)FindTemplateResource(visibilityConverterKey)));
                    }
                    // The background colour is applied as a dynamic resource after the style.
                    // Because it is set directly, it overrides any background from the style and
                    // follows later changes to the resource named by colorKey.
                    button.Style = (Style)FindTemplateResource("SfButtonStyle");
                    button.SetDynamicResource(SfButton.BackgroundColorProperty, colorKey);
                    return button;
                }

                var titleLabel = new Label {
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontAttributes = FontAttributes.Bold
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("ReportedBountyTitle"));

                // Fetched once per row and shared by the creation and update time bindings.
                var timeConverter = (IValueConverter)FindTemplateResource("TimeStringConverter");

                // The visibility uses the same converter key as the Approve and Reject buttons,
                // while IllHandle uses "ObjectToBooleanNegateConverter" on the same EmployeeName
                // value.
                var handleEmployeeLabel = CreateCaptionLabel("[ReportHandleEmployee]", new Binding("EmployeeName"));
                handleEmployeeLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("EmployeeName", converter: (IValueConverter)FindTemplateResource("ObjectToBooleanConverter")));

                var detailsLayout = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    Children = {
                        CreateCaptionLabel("[ReportStatus]", new Binding("Status")),
                        CreateCaptionLabel("[ReportMoment]", new Binding("CreateTime", converter: timeConverter)),
                        CreateCaptionLabel("[ReportUpdateMoment]", new Binding("UpdateTime", converter: timeConverter)),
                        CreateCaptionLabel("[ReportReporter]", new Binding("ReporterName")),
                        CreateCaptionLabel("[ReportRecordContent]", new Binding("Content")),
                        handleEmployeeLabel
                    }
                };
                // The column is an attached property that the grid reads when the layout is added
                // below.
                Grid.SetColumn(detailsLayout, 0);

                var buttonsLayout = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 3d,
                    Children = {
                        CreateReportButton("[ReportBountyDetails]", GotoBountyFromReportButtonClicked, null, "Blue"),
                        CreateReportButton("[ReportApprove]", AcceptReportButtonClicked, "ObjectToBooleanConverter", "Green"),
                        CreateReportButton("[ReportReject]", RejectReportButtonClicked, "ObjectToBooleanConverter", "Red"),
                        CreateReportButton("[IllHandle]", AssignReportToSelfButtonClicked, "ObjectToBooleanNegateConverter", "PrimaryColor")
                    }
                };
                Grid.SetColumn(buttonsLayout, 1);

                // The widths are 3* and 1*, so a 400-unit-wide row gives 300 units to the details
                // and 100 to the buttons.
                var reportGrid = new Grid {
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    Children = {
                        detailsLayout,
                        buttonsLayout
                    }
                };

                // A thin half-transparent gray line at the bottom of each row separates it from
                // the next.
                var separator = new BoxView {
                    Color = Color.Gray,
                    HeightRequest = 1d,
                    Opacity = 0.5,
                    HorizontalOptions = LayoutOptions.Fill
                };

                return new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10d, 10d),
                    Spacing = 10d,
                    Children = {
                        titleLabel,
                        reportGrid,
                        separator
                    }
                };
            });
        }

        /// <summary>
        /// Resolves a resource key by checking the page's Resources first, then the application's.
        /// It returns null if neither has the key. Callers cast the result directly, so a missing
        /// key yields null, while a value of the wrong type throws InvalidCastException.
        /// </summary>
        private object FindTemplateResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            // Reached only when the page has no dictionary or no entry for the key.
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            return null;
        }
    }
}
