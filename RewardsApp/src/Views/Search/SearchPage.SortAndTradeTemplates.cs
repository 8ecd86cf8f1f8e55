/*
 * Builds the item templates for the bounty sort and trade title lists: each item is a centered
 * gray label in a grid, showing the bound item converted by a converter looked up by key.
 */
using RewardsApp.ViewModels;

using Syncfusion.ListView.XForms;



using Xamarin.Forms;

using Xamarin.Forms.Internals;

using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Search
{
    [Preserve(AllMembers = true)]
	public partial class SearchPage : ContentPage
	{
		private DataTemplate CreateBountySortTemplate()
		{
			return new DataTemplate(() => CreateCenteredItem("BountySortConverter"));
		}

		private DataTemplate CreateTradeManagedTitleTemplate()
		{
			return new DataTemplate(() => CreateCenteredItem("TradeManagedTitleConverter"));
		}

		private View CreateCenteredItem(string converterKey)
		{
			var label = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				TextColor = (Color)FindStaticResource("Gray-800"),
				FontSize = 14
			};
			// The "." path binds the whole item, so the named converter alone turns it into text.
			label.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource(converterKey)));

			var grid = new Grid();
			grid.Children.Add(label);
			return grid;
		}

		private object FindStaticResource(string key)
		{
			// Page resources win over application resources when both hold the key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// Returns null when neither dictionary has the key.
			Application.Current.Resources.TryGetValue(key, out value);
			return value;
		}
	}
}
