/*
 * Builds the header template for a grouped list: each header is a grid holding one centered label
 * showing the group's Key, formatted through a converter. Fonts and converters come from
 * FindResource, which checks the page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
	public partial class CommentsPage : ContentPage
	{
		private DataTemplate CreateGroupHeaderTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid();

				var label = new Label
				{
					Margin = new Thickness(0d, 8d, 0d, 8d),
					FontFamily = (OnPlatform<string>)FindResource("Montserrat-Medium"),
					FontSize = 12d,
					HorizontalTextAlignment = TextAlignment.Center,
					LineHeight = 1.5
				};
				// A missing converter resource yields a null converter, leaving Key unconverted.
				label.SetBinding(Label.TextProperty, new Binding("Key", converter: (IValueConverter)FindResource("DateTimeToStringConverter")));
				// Dynamic, so the label follows later changes to that color resource.
				label.SetDynamicResource(Label.TextColorProperty, "Gray-700");

				grid.Children.Add(label);
				return grid;
			});
		}

		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}

			// Page resources shadow application ones with the same key; null when neither has it.
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}

			return null;
		}
	}
}
