/*
 * Builds the control template that frames the comments page: a header with the bounty amount and
 * title, the page's own content in the middle, and a comment input row with a send button at the
 * bottom. Header and editor values come through template bindings to the templated page's
 * BindingContext. Styles and fonts are looked up by key in the page's resources first, then in the
 * application's. The send button's click goes to PostCommentButtonClicked on this page, and the
 * button is disabled while its bound IsBusy value is true.
 */
using RewardsApp.Controls;
using RewardsApp.Resources;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    public partial class CommentsPage : ContentPage
    {
        private ControlTemplate CreateCommentsControlTemplate()
        {
            // The factory runs each time the template is instantiated, so each use gets new
            // controls and its own Clicked subscription.
            return new ControlTemplate(() =>
            {
                var root = new StackLayout
                {
                    Spacing = 0
                };
                root.SetDynamicResource(VisualElement.BackgroundColorProperty, "Transparent");

                var header = new StackLayout
                {
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                header.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

                var amountBorder = new SfBorder
                {
                    Margin = new Thickness(8, 0),
                    Style = (Style)GetStaticResource("AmountBorderStyle")
                };
                amountBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-200");

                var amountLabel = new Label
                {
                    Style = (Style)GetStaticResource("ProfileLabelStyle"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    WidthRequest = 100,
                    Padding = new Thickness(10),
                    BackgroundColor = Color.Gold,
                    TextColor = Color.Brown
                };
                // A TemplateBinding path starts at the templated page, so this reaches the page's
                // view model; an Amount of 50 is shown as "￥50".
                amountLabel.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.BountyInfo.Amount", stringFormat: "￥{0}"));
                amountBorder.Content = amountLabel;
                header.Children.Add(amountBorder);

                var titleLabel = new Label
                {
                    FontFamily = (OnPlatform<string>)GetStaticResource("Montserrat-SemiBold"),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                titleLabel.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.BountyInfo.Title"));
                titleLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                header.Children.Add(titleLabel);

                root.Children.Add(header);
                // Marks where the page's own Content is placed, between the header and the input
                // row. Without it the page's content would not appear.
                root.Children.Add(new ContentPresenter());

                var inputGrid = new Grid
                {
                    Padding = new Thickness(16)
                };
                // There is one auto-height row. The star column gives the editor all the width the
                // auto-sized button column leaves over.
                inputGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var editorBorder = new SfBorder();
                editorBorder.SetDynamicResource(VisualElement.StyleProperty, "SfBorderStyle");

                var commentEditor = new BorderlessEditor
                {
                    Style = (Style)GetStaticResource("ChatMessageEditorStyle"),
                    Keyboard = Keyboard.Chat,
                    HeightRequest = 40
                };
                // TwoWay sends typed text back into NewComment, and clearing NewComment in the
                // model empties the editor.
                commentEditor.SetBinding(Editor.TextProperty, new TemplateBinding("BindingContext.NewComment", BindingMode.TwoWay));
                // The placeholder comes from the Translator indexer by key, not from the page's
                // binding context.
                commentEditor.SetBinding(Editor.PlaceholderProperty, new Binding("[CommentPlaceholder]", source: Translator.Instance));
                editorBorder.Content = commentEditor;
                inputGrid.Children.Add(editorBorder);

                var sendButton = new SfButton
                {
                    CornerRadius = new Thickness(4),
                    HeightRequest = 40,
                    HorizontalOptions = LayoutOptions.End,
                    Style = (Style)GetStaticResource("NavigationBarButtonStyle"),
                    VerticalOptions = LayoutOptions.End,
                    WidthRequest = 60
                };
                // Puts the button in the second column; the editor border stays in the default
                // column 0.
                Grid.SetColumn(sendButton, 1);
                sendButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
                // The negating converter turns IsBusy true into IsEnabled false, so the button
                // can't be pressed while busy.
                sendButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: (IValueConverter)GetStaticResource("BooleanNegateConverter")));
                sendButton.Clicked += PostCommentButtonClicked;

                var sendLabel = new Label
                {
                    Margin = new Thickness(0, 2, 2, 0),
                    FontFamily = (OnPlatform<string>)GetStaticResource("FontIcons"),
                    FontSize = 18,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = (string)GetStaticResource("Send"),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                sendLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
                sendButton.Content = sendLabel;
                inputGrid.Children.Add(sendButton);

                root.Children.Add(inputGrid);
                return root;
            });
        }

        /// <summary>
        /// Checks the page's resource dictionary first, then falls back to the application's. If
        /// neither has the key, the application dictionary's indexer throws KeyNotFoundException.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
