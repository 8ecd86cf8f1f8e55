using RewardsApp.ViewModels;
using RewardsApp.Resources;
using Xamarin.Forms;

namespace RewardsApp.Views.Notification
{
	public partial class NotificationPage : ContentPage
	{
		#region init

		/// <summary>
		/// The header over the list: the banner with the mark-all-read and delete-all buttons.
		/// Called after the BindingContext is set, because the buttons' IsEnabled bindings read
		/// the view model through the page.
		/// </summary>
		private void InitializeHeader()
		{
			this.ControlTemplate = new ControlTemplate(() =>
			{
				var grid = new Grid();

				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = 85 });

				var banner = new Image { Source = "messagesBanner.jpg", Aspect = Aspect.AspectFill };
				// The banner spans both columns, and the buttons share its single 85-unit row, so
				// they draw on top of it.
				Grid.SetColumnSpan(banner, 2);
				grid.Children.Add(banner);

				var buttonLeft = new Syncfusion.XForms.Buttons.SfButton
				{
					Style = (Style)FindStaticResource("SfButtonStyle"),
					TextColor = (Color)Application.Current.Resources["Gray-Black"],
				};
				Grid.SetColumn(buttonLeft, 0);
				// This is an indexer binding on the translator, so the label follows whatever text
				// that indexer returns for this key.
				buttonLeft.SetBinding(Syncfusion.XForms.Buttons.SfButton.TextProperty,
					new Binding("[MessageMarkAllAsRead]", source: Translator.Instance));
				// TemplateBinding resolves against the page itself, so this path reads the view
				// model the constructor sets. Negated, the button is enabled only while the list is not
				// empty.
				buttonLeft.SetBinding(VisualElement.IsEnabledProperty,
					new TemplateBinding("BindingContext.ShowNotificationEmptyContent",
						converter: (IValueConverter)FindStaticResource("BooleanNegateConverter")));
				buttonLeft.SetDynamicResource(Syncfusion.XForms.Buttons.SfButton.BackgroundColorProperty, "Blue");
				buttonLeft.Clicked += MarkAllAsReadButtonClicked;
				grid.Children.Add(buttonLeft);

				var buttonRight = new Syncfusion.XForms.Buttons.SfButton
				{
					Style = (Style)FindStaticResource("SfButtonStyle"),
					TextColor = (Color)Application.Current.Resources["Gray-Black"],
				};
				Grid.SetColumn(buttonRight, 1);
				buttonRight.SetBinding(Syncfusion.XForms.Buttons.SfButton.TextProperty,
					new Binding("[MessageClear]", source: Translator.Instance));
				buttonRight.SetBinding(VisualElement.IsEnabledProperty,
					new TemplateBinding("BindingContext.ShowNotificationEmptyContent",
						converter: (IValueConverter)FindStaticResource("BooleanNegateConverter")));
				buttonRight.SetDynamicResource(Syncfusion.XForms.Buttons.SfButton.BackgroundColorProperty, "Red");
				buttonRight.Clicked += DeleteAllNotificationsButtonClicked;
				grid.Children.Add(buttonRight);

				var stackLayout = new StackLayout
				{
					Spacing = 0,
					Children =
					{
						grid,
						new ContentPresenter()
					}
				};
				// A dynamic resource, unlike a one-off lookup, follows later changes to the
				// resource value.
				stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
				return stackLayout;
			});
		}

		#endregion init
	}
}
