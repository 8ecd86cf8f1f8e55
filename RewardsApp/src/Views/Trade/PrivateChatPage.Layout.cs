/*
 * Builds the trade chat page in code: it registers styles and converters as page resources, then
 * shows a multi-select message list bound to TradeChatMessages.
 */
using RewardsApp.Behaviors;
using RewardsApp.Controls;
using RewardsApp.Converters;
using RewardsApp.Resources;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Trade
{
    public partial class PrivateChatPage : ContentPage
    {
        private SfListView ListView;

        /// <summary>
        /// Resources must be assigned first, because the list reads Resources["Transparent"] and
        /// every PrivateChatMessageView is given Resources.
        /// </summary>
        private void InitializeComponent()
        {
            double lineHeight = Device.RuntimePlatform == Device.iOS ? -1d : 1.5d;

            var navigationBarButtonStyle = new Style(typeof(SfButton));
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 18d });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 38d });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 38d });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4d) });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.PaddingProperty, Value = new Thickness(0d) });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.BackgroundColorProperty, Value = Color.Transparent });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.BorderWidthProperty, Value = 0d });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = Application.Current.Resources["FontIcons"] });

            var borderStyle = new Style(typeof(SfBorder));
            borderStyle.Setters.Add(new Setter { Property = SfBorder.BackgroundColorProperty, Value = new DynamicResource("Gray-White") });
            borderStyle.Setters.Add(new Setter { Property = SfBorder.BorderColorProperty, Value = Color.Transparent });
            borderStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(25d) });
            borderStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });

            var amountBorderStyle = new Style(typeof(SfBorder));
            amountBorderStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            amountBorderStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            amountBorderStyle.Setters.Add(new Setter { Property = SfBorder.BorderWidthProperty, Value = 1d });
            amountBorderStyle.Setters.Add(new Setter { Property = SfBorder.BorderColorProperty, Value = new DynamicResource("Gray-White") });
            amountBorderStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(20d) });

            var messageTextStyle = new Style(typeof(Label));
            messageTextStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-800") });
            messageTextStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            messageTextStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap });
            messageTextStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 13d });
            messageTextStyle.Setters.Add(new Setter { Property = Label.LineHeightProperty, Value = lineHeight });
            messageTextStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["Montserrat-Medium"] });

            var timeTextStyle = new Style(typeof(Label));
            timeTextStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-700") });
            timeTextStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            timeTextStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.NoWrap });
            timeTextStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            timeTextStyle.Setters.Add(new Setter { Property = Label.LineHeightProperty, Value = lineHeight });
            timeTextStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["Montserrat-Regular"] });

            var chatMessageEditorStyle = new Style(typeof(BorderlessEditor));
            chatMessageEditorStyle.Setters.Add(new Setter { Property = Editor.TextColorProperty, Value = new DynamicResource("Gray-900") });
            chatMessageEditorStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            chatMessageEditorStyle.Setters.Add(new Setter { Property = Editor.FontSizeProperty, Value = 14d });
            chatMessageEditorStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5d, 0d) });
            chatMessageEditorStyle.Setters.Add(new Setter { Property = Editor.PlaceholderColorProperty, Value = new DynamicResource("Gray-700") });

            var profileLabelStyle = new Style(typeof(Label));
            profileLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["Montserrat-Medium"] });
            profileLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            profileLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-900") });
            profileLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            profileLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
            profileLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            profileLabelStyle.Setters.Add(new Setter { Property = Label.LineHeightProperty, Value = lineHeight });

            Resources = new ResourceDictionary
            {
                { "TimeStringConverter", new TimeStringConverter() },
                { "DateTimeToStringConverter", new DateTimeToStringConverter() },
                { "BooleanNegateConverter", new BooleanNegateConverter() },
                { "Transparent", Color.Transparent },
                { "Send", "\uE71F" },
                { "NavigationBarButtonStyle", navigationBarButtonStyle },
                { "SfBorderStyle", borderStyle },
                { "AmountBorderStyle", amountBorderStyle },
                { "MessageTextStyle", messageTextStyle },
                { "TimeTextStyle", timeTextStyle },
                { "ChatMessageEditorStyle", chatMessageEditorStyle },
                { "ProfileLabelStyle", profileLabelStyle }
            };

            SetValue(BackgroundImageProperty, "ChatMessageBackground.png");
            SetBinding(TitleProperty, new Binding("[TradePrivateChat]", source: Translator.Instance));

            ControlTemplate = new ControlTemplate(CreateChatControlTemplate);

            ListView = new SfListView
            {
                StyleId = "ListView",
                Orientation = Syncfusion.ListView.XForms.Orientation.Vertical,
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.Height,
                BackgroundColor = (Color)Resources["Transparent"],
                FocusBorderThickness = new Thickness(0d),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                GroupHeaderTemplate = CreateDateGroupHeaderTemplate(),
                ItemTemplate = new DataTemplate(() => new PrivateChatMessageView(Resources))
            };
            ListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("TradeChatMessages"));
            ListView.SetBinding(SfListView.IsBusyProperty, new Binding("IsBusy"));
            ListView.Behaviors.Add(new BountyCommentListViewBehavior());

            var grid = new Grid();
            grid.Children.Add(ListView);
            Content = grid;
        }
    }
}
