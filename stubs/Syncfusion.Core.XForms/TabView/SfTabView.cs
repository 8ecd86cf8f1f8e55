// Stand-in for Syncfusion's Xamarin.Forms SfTabView control (Syncfusion.SfTabView.XForms), written
// for the RewardsApp project; not Syncfusion's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    /// <summary>
    /// A tab view: a row of headers (one Label per item, a tap selects the item) and the items
    /// themselves. Every item and its content stay in the logical tree; only the selected item's
    /// content is visible.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        /// <summary>
        /// Bindable property of <see cref="VisibleHeaderCount"/>. Accepts any number (int, int?,
        /// double or numeric text) and stores it as a double; null gives 0.
        /// </summary>
        public static readonly BindableProperty VisibleHeaderCountProperty =
            BindableProperty.Create(nameof(VisibleHeaderCount), typeof(object), typeof(SfTabView), 0d,
                coerceValue: (bindable, value) => ToDouble(value));

        /// <summary>
        /// Bindable property of <see cref="SelectedIndex"/>.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfTabView)bindable).UpdateSelection());

        private readonly Grid root;
        private readonly StackLayout headerRow;
        private readonly Grid body;
        private readonly Dictionary<SfTabItem, Label> headers = new Dictionary<SfTabItem, Label>();
        private readonly List<SfTabItem> observedItems = new List<SfTabItem>();
        private TabHeaderPosition tabHeaderPosition;

        /// <summary>
        /// Creates an empty tab view.
        /// </summary>
        public SfTabView()
        {
            headerRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            body = new Grid();

            var swipeLeft = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
            swipeLeft.Swiped += (s, e) => Swipe(1);
            var swipeRight = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            swipeRight.Swiped += (s, e) => Swipe(-1);
            body.GestureRecognizers.Add(swipeLeft);
            body.GestureRecognizers.Add(swipeRight);

            root = new Grid { RowSpacing = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.Children.Add(headerRow);
            root.Children.Add(body);
            PlaceHeader();

            Items = new ObservableCollection<SfTabItem>();
            Items.CollectionChanged += OnItemsChanged;
            SelectionIndicatorSettings = new SelectionIndicatorSettings();
            EnableSwiping = true;

            Content = root;
        }

        /// <summary>
        /// The tabs, in header order. In XAML the items are written as the view's children.
        /// </summary>
        public ObservableCollection<SfTabItem> Items { get; }

        /// <summary>
        /// Index of the selected tab (0 by default).
        /// </summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// Whether swiping the content left or right moves to the next or previous tab.
        /// </summary>
        public bool EnableSwiping { get; set; }

        /// <summary>
        /// Whether the headers sit above (default) or below the content.
        /// </summary>
        public TabHeaderPosition TabHeaderPosition
        {
            get => tabHeaderPosition;
            set
            {
                tabHeaderPosition = value;
                PlaceHeader();
            }
        }

        /// <summary>
        /// How many headers share the header row's width. Stored only.
        /// </summary>
        public double VisibleHeaderCount
        {
            get => ToDouble(GetValue(VisibleHeaderCountProperty));
            set => SetValue(VisibleHeaderCountProperty, value);
        }

        /// <summary>
        /// Look of the selection line. Stored only.
        /// </summary>
        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; }

        private static double ToDouble(object value)
        {
            if (value == null)
            {
                return 0d;
            }
            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return 0d;
            }
        }

        private void PlaceHeader()
        {
            var top = tabHeaderPosition == TabHeaderPosition.Top;
            root.RowDefinitions[0].Height = top ? GridLength.Auto : GridLength.Star;
            root.RowDefinitions[1].Height = top ? GridLength.Star : GridLength.Auto;
            Grid.SetRow(headerRow, top ? 0 : 1);
            Grid.SetRow(body, top ? 1 : 0);
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Items leaving the collection leave the tree; the rest are kept in collection order.
            foreach (var item in observedItems)
            {
                item.PropertyChanged -= OnItemPropertyChanged;
            }
            observedItems.Clear();

            for (var i = body.Children.Count - 1; i >= 0; i--)
            {
                if (!(body.Children[i] is SfTabItem child) || !Items.Contains(child))
                {
                    body.Children.RemoveAt(i);
                }
            }
            for (var i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                if (item == null)
                {
                    continue;
                }
                var position = body.Children.IndexOf(item);
                if (position != i)
                {
                    if (position >= 0)
                    {
                        body.Children.RemoveAt(position);
                    }
                    body.Children.Insert(Math.Min(i, body.Children.Count), item);
                }
                item.PropertyChanged += OnItemPropertyChanged;
                observedItems.Add(item);
            }

            RebuildHeaders();
            UpdateSelection();
        }

        private void RebuildHeaders()
        {
            headerRow.Children.Clear();
            headers.Clear();
            foreach (var item in Items)
            {
                if (item == null || headers.ContainsKey(item))
                {
                    continue;
                }
                // Each header expands to an equal share of the row, whatever VisibleHeaderCount
                // holds. Syncfusion's SfTabView sizes its headers so that VisibleHeaderCount of
                // them fill the visible width.
                var header = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                header.SetBinding(Label.TextProperty, new Binding(nameof(SfTabItem.Title), source: item));
                var tap = new TapGestureRecognizer();
                var tabItem = item;
                tap.Tapped += (s, e) => Select(tabItem);
                header.GestureRecognizers.Add(tap);
                headers.Add(item, header);
                headerRow.Children.Add(header);
            }
        }

        private void Select(SfTabItem item)
        {
            if (!IsEnabled)
            {
                return;
            }
            var index = Items.IndexOf(item);
            if (index >= 0)
            {
                SelectedIndex = index;
            }
        }

        private void Swipe(int step)
        {
            if (!EnableSwiping || !IsEnabled)
            {
                return;
            }
            var index = SelectedIndex + step;
            if (index >= 0 && index < Items.Count)
            {
                SelectedIndex = index;
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = (SfTabItem)sender;
            if (e.PropertyName == ContentView.ContentProperty.PropertyName)
            {
                UpdateSelection();
            }
            else if (e.PropertyName == SfTabItem.TitleFontColorProperty.PropertyName
                || e.PropertyName == SfTabItem.SelectionColorProperty.PropertyName
                || e.PropertyName == SfTabItem.TitleFontSizeProperty.PropertyName
                || e.PropertyName == nameof(SfTabItem.TitleFontFamily))
            {
                UpdateHeader(item, Items.IndexOf(item) == SelectedIndex);
            }
        }

        private void UpdateSelection()
        {
            var selected = SelectedIndex;
            for (var i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                if (item == null)
                {
                    continue;
                }
                if (item.Content != null)
                {
                    item.Content.IsVisible = i == selected;
                }
                UpdateHeader(item, i == selected);
            }
        }

        /// <summary>
        /// Selection shows only through the header settings applied here; no indicator line is
        /// drawn. Syncfusion's SfTabView draws the selection indicator that
        /// SelectionIndicatorSettings describes.
        /// </summary>
        private void UpdateHeader(SfTabItem item, bool selected)
        {
            if (!headers.TryGetValue(item, out var header))
            {
                return;
            }
            header.TextColor = selected && item.SelectionColor != Color.Default ? item.SelectionColor : item.TitleFontColor;
            header.FontSize = item.TitleFontSize;
            header.FontFamily = item.TitleFontFamily;
            header.FontAttributes = selected ? FontAttributes.Bold : FontAttributes.None;
        }
    }
}
