// Stand-in for Syncfusion's Xamarin.Forms SfPicker control (Syncfusion.SfPicker.XForms), written
// for the RewardsApp project; not Syncfusion's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    /// <summary>
    /// A picker of one or several columns. ItemsSource is either a flat list (one column; the
    /// selection is the item) or a list of lists (one column each; the selection is an
    /// ObservableCollection&lt;object&gt; with one entry per column). Content is a StackLayout,
    /// visible while <see cref="IsOpen"/>, holding a row of columns (a StackLayout per column with
    /// a view per item, made from <see cref="ItemTemplate"/> or else a Label of the item's text;
    /// tapping it selects the item) and a footer with a Cancel and an OK Label, each with a
    /// TapGestureRecognizer.
    /// </summary>
    public class SfPicker : ContentView
    {
        /// <summary>
        /// Bindable property of <see cref="ItemsSource"/>.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfPicker), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfPicker)bindable).OnItemsSourceChanged((IEnumerable)oldValue, (IEnumerable)newValue));

        /// <summary>
        /// Bindable property of <see cref="SelectedItem"/>.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfPicker)bindable).OnSelectedItemChanged(oldValue, newValue));

        /// <summary>
        /// Bindable property of <see cref="ItemTemplate"/>.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfPicker), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfPicker)bindable).RebuildColumns());

        /// <summary>
        /// Bindable property of <see cref="IsOpen"/>.
        /// </summary>
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPicker), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfPicker)bindable).panel.IsVisible = (bool)newValue);

        private readonly StackLayout panel;
        private readonly StackLayout columnsRow;
        private readonly List<INotifyCollectionChanged> observedCollections = new List<INotifyCollectionChanged>();
        private List<IList> columns = new List<IList>();
        private bool multiColumn;

        /// <summary>
        /// Creates a closed, empty picker.
        /// </summary>
        public SfPicker()
        {
            columnsRow = new StackLayout { Orientation = StackOrientation.Horizontal };

            var cancelButton = CreateFooterButton("Cancel", () => CancelButtonClicked);
            var okButton = CreateFooterButton("OK", () => OkButtonClicked);
            var footer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Children = { cancelButton, okButton }
            };

            panel = new StackLayout
            {
                IsVisible = false,
                Children = { columnsRow, footer }
            };
            Content = panel;
        }

        /// <summary>
        /// Raised when <see cref="SelectedItem"/> changes, by a tap on an item, by code or by a
        /// binding.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Raised by the OK button, with OldValue and NewValue both the current selection.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> OkButtonClicked;

        /// <summary>
        /// Raised by the Cancel button, with OldValue and NewValue both the current selection.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> CancelButtonClicked;

        /// <summary>
        /// Whether the picker is shown. The OK and Cancel handlers close it by setting false.
        /// </summary>
        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        /// <summary>
        /// The selected item, or for several columns a collection with one entry per column.
        /// </summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// The items: a flat list, or a list of column lists. Collection changes are followed.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// The view of an item, bound to the item; none shows the item's text.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        private Label CreateFooterButton(string text, Func<EventHandler<SelectionChangedEventArgs>> handler)
        {
            var label = new Label
            {
                Text = text,
                Padding = new Thickness(12, 8),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (IsEnabled && IsOpen)
                {
                    var current = SelectedItem;
                    handler()?.Invoke(this, new SelectionChangedEventArgs(current, current));
                }
            };
            label.GestureRecognizers.Add(tap);
            return label;
        }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            RebuildColumns();
        }

        private void OnSelectedItemChanged(object oldValue, object newValue)
        {
            UpdateHighlight();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(oldValue, newValue));
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildColumns();
            KeepSelectionInColumns();
        }

        private static bool IsColumn(object value)
        {
            return value is IEnumerable && !(value is string);
        }

        private void RebuildColumns()
        {
            foreach (var collection in observedCollections)
            {
                collection.CollectionChanged -= OnCollectionChanged;
            }
            observedCollections.Clear();

            var source = ItemsSource;
            var entries = source?.Cast<object>().ToList() ?? new List<object>();
            multiColumn = entries.Count > 0 && entries.All(IsColumn);
            columns = multiColumn
                ? entries.Select(column => (IList)((IEnumerable)column).Cast<object>().ToList()).ToList()
                : new List<IList> { entries };

            Observe(source);
            if (multiColumn)
            {
                foreach (var column in entries)
                {
                    Observe(column);
                }
            }

            columnsRow.Children.Clear();
            for (var c = 0; c < columns.Count; c++)
            {
                var columnView = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
                var columnIndex = c;
                foreach (var item in columns[c])
                {
                    var view = ItemTemplate?.CreateContent() as View ?? new Label { Text = item?.ToString(), HorizontalTextAlignment = TextAlignment.Center };
                    view.BindingContext = item;
                    var tap = new TapGestureRecognizer();
                    var value = item;
                    tap.Tapped += (sender, e) => Pick(columnIndex, value);
                    view.GestureRecognizers.Add(tap);
                    columnView.Children.Add(view);
                }
                columnsRow.Children.Add(columnView);
            }
            UpdateHighlight();
        }

        private void Observe(object collection)
        {
            if (collection is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged += OnCollectionChanged;
                observedCollections.Add(observable);
            }
        }

        private void Pick(int column, object item)
        {
            if (!IsEnabled)
            {
                return;
            }
            if (!multiColumn)
            {
                SelectedItem = item;
                return;
            }

            // An untouched multi-column picker first takes the first entry of each column, so the
            // tap below is reported as a change from that selection.
            if (!(SelectedItem is IList current) || current.Count != columns.Count)
            {
                SelectedItem = new ObservableCollection<object>(columns.Select(c => c.Count > 0 ? c[0] : null));
                current = (IList)SelectedItem;
            }
            if (Equals(current[column], item))
            {
                return;
            }
            var next = new ObservableCollection<object>(current.Cast<object>());
            next[column] = item;
            SelectedItem = next;
        }

        private void KeepSelectionInColumns()
        {
            // When a column is replaced, an entry it no longer holds moves to its first item.
            if (!multiColumn || !(SelectedItem is IList current) || current.Count != columns.Count)
            {
                return;
            }
            var next = current.Cast<object>().ToList();
            var changed = false;
            for (var c = 0; c < columns.Count; c++)
            {
                if (columns[c].Count > 0 && !columns[c].Contains(next[c]))
                {
                    next[c] = columns[c][0];
                    changed = true;
                }
            }
            if (changed)
            {
                SelectedItem = new ObservableCollection<object>(next);
            }
        }

        private void UpdateHighlight()
        {
            var selected = SelectedItem;
            for (var c = 0; c < columnsRow.Children.Count; c++)
            {
                object chosen = multiColumn
                    ? (selected is IList list && c < list.Count ? list[c] : null)
                    : selected;
                var columnView = (StackLayout)columnsRow.Children[c];
                for (var i = 0; i < columnView.Children.Count; i++)
                {
                    if (columnView.Children[i] is Label label)
                    {
                        var isChosen = chosen != null && Equals(columns[c][i], chosen);
                        label.FontAttributes = isChosen ? FontAttributes.Bold : FontAttributes.None;
                    }
                }
            }
        }
    }
}
