/*
 * Builds the chat page's control template in code: a header row with the bounty amount and title,
 * then the page's own content, then a message entry row with a send button. Template bindings go
 * through the templated page's BindingContext, so the trade, draft text and busy state come from
 * whatever object the page is bound to. Styles, converters and the send glyph are looked up by key
 * through FindStaticResource, which checks the page's Resources before the application's.
 * InitializeComponent assigns Resources before it sets ControlTemplate with this method as the
 * factory, so those keys are in place by then.
 */
namespace RewardsApp.Views.Trade {
    using Xamarin.Forms;
    using Syncfusion.XForms.Border;
    using Syncfusion.XForms.Buttons;
    using RewardsApp.Controls;
    using RewardsApp.Resources;
    
    
    public partial class PrivateChatPage {
        
        /// <summary>
        /// Serves as the ControlTemplate factory, so each call builds a fresh tree and returns it
        /// as object to fit that delegate.
        /// </summary>
        internal object CreateChatControlTemplate() {
            StackLayout rootLayout = new StackLayout();
            rootLayout.Spacing = 0;
            rootLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

            StackLayout headerLayout = new StackLayout();
            headerLayout.Padding = new Thickness(10);
            headerLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
            headerLayout.HorizontalOptions = LayoutOptions.Fill;
            headerLayout.Orientation = StackOrientation.Horizontal;
            headerLayout.Spacing = 0;

            SfBorder amountBorder = new SfBorder();
            amountBorder.Margin = new Thickness(8, 0);
            amountBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-200");
            amountBorder.Style = (Style)FindStaticResource("AmountBorderStyle");
            {
                Label amountLabel = new Label();
                // The amount is formatted into the currency pattern, so a BountyAmount of 50 shows
                // as "￥50".
                amountLabel.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.Trade.BountyAmount", stringFormat: "￥{0}"));
                amountLabel.Style = (Style)FindStaticResource("ProfileLabelStyle");
                amountLabel.HorizontalTextAlignment = TextAlignment.Center;
                amountLabel.WidthRequest = 100;
                amountLabel.Padding = new Thickness(10);
                amountLabel.BackgroundColor = Color.Gold;
                amountLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryGradient");
                amountBorder.Content = amountLabel;
            }
            headerLayout.Children.Add(amountBorder);

            Label titleLabel = new Label();
            titleLabel.FontFamily = (OnPlatform<string>)FindStaticResource("Montserrat-SemiBold");
            titleLabel.FontSize = 16;
            titleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The title fills the remaining header width and is cut at the tail, so a long title
            // cannot push the amount badge out of view.
            titleLabel.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.Trade.BountyTitle"));
            titleLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            titleLabel.VerticalOptions = LayoutOptions.Center;
            titleLabel.VerticalTextAlignment = TextAlignment.Center;
            titleLabel.LineBreakMode = LineBreakMode.TailTruncation;
            headerLayout.Children.Add(titleLabel);

            rootLayout.Children.Add(headerLayout);
            // The ContentPresenter is where the page's own Content (the message list) appears,
            // between the header and the input row.
            rootLayout.Children.Add(new ContentPresenter());

            Grid chatMessageGrid = new Grid();
            chatMessageGrid.Padding = new Thickness(16);
            // There is one auto-height row with a star column for the editor (column 0 by default)
            // and an auto column for the button, so the editor takes whatever width the button
            // leaves.
            chatMessageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            chatMessageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            chatMessageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            {
                SfBorder editorBorder = new SfBorder();
                editorBorder.Padding = new Thickness(5, 0);
                editorBorder.SetDynamicResource(VisualElement.StyleProperty, "SfBorderStyle");
                {
                    BorderlessEditor messageEditor = new BorderlessEditor();
                    // TwoWay writes the typed text back to NewChat, which is where the draft
                    // message lives.
                    messageEditor.SetBinding(Editor.TextProperty, new TemplateBinding("BindingContext.NewChat", BindingMode.TwoWay));
                    // The placeholder binds to the translator's indexer with an explicit source,
                    // so it ignores the page's BindingContext.
                    messageEditor.SetBinding(Editor.PlaceholderProperty, new Binding("[TradePrivateChatPlaceholder]", source: Translator.Instance));
                    messageEditor.Style = (Style)FindStaticResource("ChatMessageEditorStyle");
                    messageEditor.Keyboard = Keyboard.Chat;
                    messageEditor.HeightRequest = 40;
                    editorBorder.Content = messageEditor;
                }
                chatMessageGrid.Children.Add(editorBorder);

                SfButton sendButton = new SfButton();
                Grid.SetColumn(sendButton, 1);
                sendButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
                sendButton.SetValue(SfButton.CornerRadiusProperty, new Thickness(4));
                sendButton.HeightRequest = 40;
                sendButton.HorizontalOptions = LayoutOptions.End;
                // Local values outrank style setters whatever order they are set in, so
                // HeightRequest and WidthRequest of 40 and the PrimaryColor background override
                // the style's 38 and transparent values.
                sendButton.Style = (Style)FindStaticResource("NavigationBarButtonStyle");
                sendButton.VerticalOptions = LayoutOptions.End;
                sendButton.WidthRequest = 40;
                // Through the negating converter the button is enabled only while IsBusy is false,
                // which keeps it from being pressed while a post is in progress.
                sendButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: (IValueConverter)FindStaticResource("BooleanNegateConverter")));
                sendButton.Clicked += PostChatButtonClicked;
                {
                    Label sendIcon = new Label();
                    sendIcon.Margin = new Thickness(0, 2, 2, 0);
                    sendIcon.FontFamily = (OnPlatform<string>)FindStaticResource("FontIcons");
                    sendIcon.FontSize = 18;
                    sendIcon.HorizontalOptions = LayoutOptions.Center;
                    sendIcon.Text = (string)FindStaticResource("Send");
                    sendIcon.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                    sendIcon.VerticalOptions = LayoutOptions.Center;
                    sendIcon.VerticalTextAlignment = TextAlignment.Center;
                    sendButton.Content = sendIcon;
                }
                chatMessageGrid.Children.Add(sendButton);
            }
            rootLayout.Children.Add(chatMessageGrid);

            return rootLayout;
        }

        /// <summary>
        /// Lookup order is the page's Resources first, then the application's, so a page key hides
        /// an application key with the same name.
        /// </summary>
        private object FindStaticResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            // A missing key yields null, and callers cast that straight to Style or string, so a
            // missing style leaves the control unstyled rather than failing at the cast.
            return null;
        }
    }
}
