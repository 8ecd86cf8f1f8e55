// Stand-in for Syncfusion's Xamarin.Forms SfListView control (Syncfusion.SfListView.XForms),
// written for the RewardsApp project; not Syncfusion's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using DataSourceType = Syncfusion.DataSource.DataSource;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// A list that shows its items through its templates. Content is a ScrollView holding a
    /// StackLayout with, in order: the load-more view (at the top if so placed), then for each
    /// group its header view (when grouped), and for each record its view from ItemTemplate
    /// (BindingContext = the record, with a TapGestureRecognizer raising <see cref="ItemTapped"/>),
    /// followed by its hidden swipe view when swiping is on; then the load-more view at the bottom.
    /// The rows are rebuilt when the items, their shaping or the templates change.
    /// </summary>
    public class SfListView : ContentView
    {
        /// <summary>
        /// Bindable property of <see cref="AutoFitMode"/>.
        /// </summary>
        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);

        /// <summary>
        /// Bindable property of <see cref="FocusBorderThickness"/>.
        /// </summary>
        public static readonly BindableProperty FocusBorderThicknessProperty =
            BindableProperty.Create(nameof(FocusBorderThickness), typeof(Thickness), typeof(SfListView), default(Thickness));

        /// <summary>
        /// Bindable property of <see cref="IsBusy"/>.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfListView), false);

        /// <summary>
        /// Bindable property of <see cref="ItemSpacing"/>.
        /// </summary>
        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), default(Thickness));

        /// <summary>
        /// Bindable property of <see cref="ItemsSource"/>.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).DataSource.Source = (IEnumerable)newValue);

        /// <summary>
        /// Bindable property of <see cref="ItemTemplate"/>.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: Rebuild);

        /// <summary>
        /// Bindable property of the caching strategy. Stored only.
        /// </summary>
        public static readonly BindableProperty ListViewCachingStrategyProperty =
            BindableProperty.Create(nameof(ListViewCachingStrategy), typeof(ListViewCachingStrategy), typeof(SfListView), ListViewCachingStrategy.RecycleTemplate);

        /// <summary>
        /// Bindable property of <see cref="LoadMoreCommandParameter"/>.
        /// </summary>
        public static readonly BindableProperty LoadMoreCommandParameterProperty =
            BindableProperty.Create(nameof(LoadMoreCommandParameter), typeof(object), typeof(SfListView), null);

        /// <summary>
        /// Bindable property of <see cref="LoadMoreCommand"/>.
        /// </summary>
        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView), null, propertyChanged: Rebuild);

        /// <summary>
        /// Bindable property of <see cref="Orientation"/>.
        /// </summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(Orientation), typeof(SfListView), Orientation.Vertical);

        /// <summary>
        /// Bindable property of <see cref="SelectionMode"/>.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        private static readonly BindableProperty GroupHeaderTemplateProperty =
            BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: Rebuild);

        private static readonly BindableProperty RightSwipeTemplateProperty =
            BindableProperty.Create(nameof(RightSwipeTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: Rebuild);

        private static readonly BindableProperty AllowSwipingProperty =
            BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false, propertyChanged: Rebuild);

        private static readonly BindableProperty LoadMoreOptionProperty =
            BindableProperty.Create(nameof(LoadMoreOption), typeof(LoadMoreOption), typeof(SfListView), LoadMoreOption.None, propertyChanged: Rebuild);

        private static readonly BindableProperty LoadMorePositionProperty =
            BindableProperty.Create(nameof(LoadMorePosition), typeof(LoadMorePosition), typeof(SfListView), LoadMorePosition.Bottom, propertyChanged: Rebuild);

        private static readonly BindableProperty IsScrollingEnabledProperty =
            BindableProperty.Create(nameof(IsScrollingEnabled), typeof(bool), typeof(SfListView), true);

        private static readonly BindableProperty IsScrollBarVisibleProperty =
            BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);

        private static readonly BindableProperty SelectionBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.Default);

        private static readonly BindableProperty SelectionGestureProperty =
            BindableProperty.Create(nameof(SelectionGesture), typeof(SelectionGesture), typeof(SfListView), SelectionGesture.Tap);

        private readonly StackLayout rows;
        private readonly List<View> swipeViews = new List<View>();
        private View loadMoreView;

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public SfListView()
        {
            DataSource = new DataSourceType();
            // The rows change on the main thread; a change of the items on another thread throws,
            // as the list's own renderer does.
            DataSource.Changed += (sender, e) =>
            {
                if (Device.IsInvokeRequired)
                    throw new InvalidOperationException("Only the main thread may change the items of a list");
                Device.BeginInvokeOnMainThread(RebuildRows);
            };
            rows = new StackLayout { Spacing = 0 };
            Content = new ScrollView { Content = rows };
        }

        /// <summary>
        /// Raised when a record row is tapped while the list is enabled; the sender is the list.
        /// </summary>
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        /// <summary>
        /// Sorting, grouping and the displayed records.
        /// </summary>
        public DataSourceType DataSource { get; }

        /// <summary>
        /// The items to show; a collection that raises CollectionChanged is followed.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Template (or DataTemplateSelector) of a record row.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Template of a group header row; its BindingContext is the group (Key, Items).
        /// </summary>
        public DataTemplate GroupHeaderTemplate
        {
            get => (DataTemplate)GetValue(GroupHeaderTemplateProperty);
            set => SetValue(GroupHeaderTemplateProperty, value);
        }

        /// <summary>
        /// Template of the view revealed by swiping a record to the left.
        /// </summary>
        public DataTemplate RightSwipeTemplate
        {
            get => (DataTemplate)GetValue(RightSwipeTemplateProperty);
            set => SetValue(RightSwipeTemplateProperty, value);
        }

        /// <summary>
        /// Whether records can be swiped to reveal <see cref="RightSwipeTemplate"/>.
        /// </summary>
        public bool AllowSwiping
        {
            get => (bool)GetValue(AllowSwipingProperty);
            set => SetValue(AllowSwipingProperty, value);
        }

        /// <summary>
        /// Whether a load-more view is shown.
        /// </summary>
        public LoadMoreOption LoadMoreOption
        {
            get => (LoadMoreOption)GetValue(LoadMoreOptionProperty);
            set => SetValue(LoadMoreOptionProperty, value);
        }

        /// <summary>
        /// Where the load-more view sits (bottom by default).
        /// </summary>
        public LoadMorePosition LoadMorePosition
        {
            get => (LoadMorePosition)GetValue(LoadMorePositionProperty);
            set => SetValue(LoadMorePositionProperty, value);
        }

        /// <summary>
        /// Command run by tapping the load-more view (the end of the list the user scrolls to),
        /// when it can execute then.
        /// </summary>
        public ICommand LoadMoreCommand
        {
            get => (ICommand)GetValue(LoadMoreCommandProperty);
            set => SetValue(LoadMoreCommandProperty, value);
        }

        /// <summary>
        /// Parameter of <see cref="LoadMoreCommand"/>.
        /// </summary>
        public object LoadMoreCommandParameter
        {
            get => GetValue(LoadMoreCommandParameterProperty);
            set => SetValue(LoadMoreCommandParameterProperty, value);
        }

        /// <summary>
        /// Whether the list is busy loading. Stored only.
        /// </summary>
        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        /// <summary>
        /// Stored only.
        /// </summary>
        public AutoFitMode AutoFitMode
        {
            get => (AutoFitMode)GetValue(AutoFitModeProperty);
            set => SetValue(AutoFitModeProperty, value);
        }

        /// <summary>
        /// Stored only.
        /// </summary>
        public Thickness FocusBorderThickness
        {
            get => (Thickness)GetValue(FocusBorderThicknessProperty);
            set => SetValue(FocusBorderThicknessProperty, value);
        }

        /// <summary>
        /// Stored only.
        /// </summary>
        public Thickness ItemSpacing
        {
            get => (Thickness)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }

        /// <summary>
        /// Stored only.
        /// </summary>
        public ListViewCachingStrategy ListViewCachingStrategy
        {
            get => (ListViewCachingStrategy)GetValue(ListViewCachingStrategyProperty);
            set => SetValue(ListViewCachingStrategyProperty, value);
        }

        /// <summary>
        /// Stored only.
        /// </summary>
        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        /// <summary>
        /// Stored only.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        /// <summary>
        /// Stored only.
        /// </summary>
        public bool IsScrollingEnabled
        {
            get => (bool)GetValue(IsScrollingEnabledProperty);
            set => SetValue(IsScrollingEnabledProperty, value);
        }

        /// <summary>
        /// Stored only.
        /// </summary>
        public bool IsScrollBarVisible
        {
            get => (bool)GetValue(IsScrollBarVisibleProperty);
            set => SetValue(IsScrollBarVisibleProperty, value);
        }

        /// <summary>
        /// Stored only.
        /// </summary>
        public Color SelectionBackgroundColor
        {
            get => (Color)GetValue(SelectionBackgroundColorProperty);
            set => SetValue(SelectionBackgroundColorProperty, value);
        }

        /// <summary>
        /// Stored only.
        /// </summary>
        public SelectionGesture SelectionGesture
        {
            get => (SelectionGesture)GetValue(SelectionGestureProperty);
            set => SetValue(SelectionGestureProperty, value);
        }

        /// <summary>
        /// Hides every revealed swipe view.
        /// </summary>
        public void ResetSwipe(bool animated = true)
        {
            foreach (var view in swipeViews)
            {
                view.IsVisible = false;
            }
        }

        private static void Rebuild(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfListView)bindable).RebuildRows();
        }

        private bool HasLoadMore => LoadMoreOption != LoadMoreOption.None && LoadMoreCommand != null;

        private void RebuildRows()
        {
            rows.Children.Clear();
            swipeViews.Clear();
            loadMoreView = HasLoadMore ? CreateLoadMoreView() : null;

            if (loadMoreView != null && LoadMorePosition == LoadMorePosition.Top)
            {
                rows.Children.Add(loadMoreView);
            }

            if (DataSource.IsGrouped)
            {
                foreach (var group in DataSource.Groups)
                {
                    if (GroupHeaderTemplate != null)
                    {
                        var header = CreateView(GroupHeaderTemplate, group);
                        if (header != null)
                        {
                            header.BindingContext = group;
                            rows.Children.Add(header);
                        }
                    }
                    foreach (var item in group.Items)
                    {
                        AddRecord(item);
                    }
                }
            }
            else
            {
                foreach (var item in DataSource.DisplayItems)
                {
                    AddRecord(item);
                }
            }

            if (loadMoreView != null && LoadMorePosition == LoadMorePosition.Bottom)
            {
                rows.Children.Add(loadMoreView);
            }
        }

        private void AddRecord(object item)
        {
            var view = CreateView(ItemTemplate, item) ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (IsEnabled)
                {
                    ItemTapped?.Invoke(this, new ItemTappedEventArgs(item, ItemType.Record));
                }
            };
            view.GestureRecognizers.Add(tap);
            rows.Children.Add(view);

            if (AllowSwiping && RightSwipeTemplate != null)
            {
                var swipeView = CreateView(RightSwipeTemplate, item);
                if (swipeView != null)
                {
                    swipeView.BindingContext = item;
                    swipeView.IsVisible = false;
                    swipeViews.Add(swipeView);

                    var swipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
                    swipe.Swiped += (sender, e) =>
                    {
                        if (IsEnabled && AllowSwiping)
                        {
                            ResetSwipe();
                            swipeView.IsVisible = true;
                        }
                    };
                    view.GestureRecognizers.Add(swipe);
                    rows.Children.Add(swipeView);
                }
            }
        }

        private View CreateView(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }
            var content = template?.CreateContent();
            if (content is ViewCell cell)
            {
                return cell.View;
            }
            return content as View;
        }

        private View CreateLoadMoreView()
        {
            var view = new Label
            {
                Text = "Load more",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                var command = LoadMoreCommand;
                var parameter = LoadMoreCommandParameter;
                if (IsEnabled && command != null && command.CanExecute(parameter))
                {
                    command.Execute(parameter);
                }
            };
            view.GestureRecognizers.Add(tap);
            return view;
        }
    }
}
