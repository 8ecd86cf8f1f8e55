/*
 * Builds, in code, the visual tree shown for one search result. The tree is a StackLayout holding
 * a three-row grid and a thin divider below it. Every style value comes from FindResource, which
 * looks first through the elements in parentValues and then in the application resources. Because
 * LoadDataTemplate resolves resources while it builds the tree, parentValues must be assigned
 * before it is called. All bindings are relative to the item's binding context: Amount, Title,
 * Description, Managed, TargetMany and Location.
 */
namespace RewardsApp.Views.Search
{
	using System;	using System.IO;	using System.Collections.Generic;	using Xamarin.Forms;	using Xamarin.Forms.Xaml;	using System.Reflection;	using System.Runtime.CompilerServices;	using System.Runtime.InteropServices;	using System.Threading.Tasks;
	public partial class SearchPage : global::Xamarin.Forms.ContentPage
	{
		private sealed partial class SearchResultTemplate
		{
			/// <summary>
			/// Searched in array order by FindResource, and the first match wins. When this is
			/// null, only application resources are consulted.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// Builds a fresh tree on every call, so no element is shared between items.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var root = new StackLayout();

				var grid = new Grid
				{
					Margin = new Thickness(20d, 10d, 20d, 0d),
					Padding = new Thickness(0d)
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// The 5-unit first column holds only the colored strip, and the star column takes
				// the remaining width for the text rows.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5d) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var amountStrip = new Frame
				{
					Margin = new Thickness(0d),
					Padding = new Thickness(0d)
				};
				// Spanning all three rows makes the strip run the full height of the title,
				// description and tags.
				Grid.SetRowSpan(amountStrip, 3);
				Grid.SetColumn(amountStrip, 0);
				amountStrip.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Amount", converter: (IValueConverter)FindResource("NumberToColorConverter")));
				grid.Children.Add(amountStrip);

				var titleText = new FormattedString();
				var amountSpan = new Span();
				// The format appends the currency sign, so an Amount of 50 shows as "50￥". The
				// separate space span and the title then give "50￥ Title".
				amountSpan.SetBinding(Span.TextProperty, new Binding("Amount", stringFormat: "{0}￥"));
				titleText.Spans.Add(amountSpan);
				titleText.Spans.Add(new Span { Text = " " });
				var titleSpan = new Span();
				titleSpan.SetBinding(Span.TextProperty, new Binding("Title"));
				titleText.Spans.Add(titleSpan);

				var titleLabel = new Label
				{
					FontFamily = (OnPlatform<string>)FindResource("Montserrat-Medium"),
					TextColor = (Color)FindResource("Gray-900"),
					FontSize = 14d,
					FontAttributes = FontAttributes.Bold,
					LineBreakMode = LineBreakMode.TailTruncation,
					FormattedText = titleText
				};
				Grid.SetRow(titleLabel, 0);
				Grid.SetColumn(titleLabel, 1);
				grid.Children.Add(titleLabel);

				var descriptionLabel = new Label
				{
					FontFamily = (OnPlatform<string>)FindResource("Montserrat-Medium"),
					FontSize = 11d,
					TextColor = (Color)FindResource("Gray-800"),
					LineBreakMode = LineBreakMode.TailTruncation,
					MaxLines = 3
				};
				descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
				Grid.SetRow(descriptionLabel, 1);
				Grid.SetColumn(descriptionLabel, 1);
				grid.Children.Add(descriptionLabel);

				var tags = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 8d,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.End
				};
				Grid.SetRow(tags, 2);
				Grid.SetColumn(tags, 1);
				// Each tag converts its own property to text through the converter named by the
				// second argument.
				tags.Children.Add(CreateTag("Managed", "BountyManagedConverter"));
				tags.Children.Add(CreateTag("TargetMany", "BountyTargetManyConverter"));
				tags.Children.Add(CreateTag("Location", "LocationConverter"));
				grid.Children.Add(tags);

				root.Children.Add(grid);

				var divider = new BoxView
				{
					Color = (Color)FindResource("Gray-300"),
					HeightRequest = 1d,
					Opacity = 0.5d,
					HorizontalOptions = LayoutOptions.Fill
				};
				root.Children.Add(divider);

				return root;
			}

			/// <summary>
			/// Wraps a one-way bound label in a frame with a transparent border and no padding,
			/// giving each tag a fixed look.
			/// </summary>
			private Frame CreateTag(string path, string converterKey)
			{
				var label = new Label
				{
					TextColor = (Color)FindResource("Gray-500"),
					FontFamily = (OnPlatform<string>)FindResource("Montserrat-Medium"),
					FontSize = 10d
				};
				label.SetBinding(Label.TextProperty, new Binding(path, BindingMode.OneWay, (IValueConverter)FindResource(converterKey)));

				return new Frame
				{
					BorderColor = Color.Transparent,
					Padding = new Thickness(0d),
					Margin = new Thickness(0d),
					Content = label
				};
			}

			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
						{
							return value;
						}
					}
				}

				// Application resources are the fallback, reached only when no parent element
				// defines the key.
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
				{
					return appValue;
				}

				// A missing key aborts the whole template build rather than leaving a property
				// unset.
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}
