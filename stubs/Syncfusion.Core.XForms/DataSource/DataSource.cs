// Stand-in for Syncfusion's data source library (Syncfusion.DataSource), written for the
// RewardsApp project; not Syncfusion's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Syncfusion.DataSource
{
    /// <summary>
    /// Shapes a bound collection for display: sorts it by its sort descriptors and groups it by its
    /// first group descriptor. The list view reads the result from here.
    /// </summary>
    public class DataSource
    {
        private static readonly object NullKey = new object();
        private static readonly Dictionary<(Type, string), PropertyInfo> PropertyCache = new Dictionary<(Type, string), PropertyInfo>();

        private readonly object shaping = new object();
        private readonly List<INotifyPropertyChanged> observedItems = new List<INotifyPropertyChanged>();
        private IEnumerable source;
        private LiveDataUpdateMode liveDataUpdateMode;

        /// <summary>
        /// The source's items as they stood at its last change; each change takes a new list.
        /// </summary>
        private List<object> items = new List<object>();
        private IList<object> displayItems = Array.Empty<object>();
        private IReadOnlyList<DataGroup> groups = Array.Empty<DataGroup>();

        /// <summary>
        /// Creates an empty data source.
        /// </summary>
        public DataSource()
        {
            SortDescriptors = new ObservableCollection<SortDescriptor>();
            GroupDescriptors = new ObservableCollection<GroupDescriptor>();
            SortDescriptors.CollectionChanged += (s, e) => Refresh();
            GroupDescriptors.CollectionChanged += (s, e) => Refresh();
        }

        /// <summary>
        /// How item changes are followed. With AllowDataShaping, a change of an item property named
        /// by a sort or group descriptor re-sorts and re-groups the items.
        /// </summary>
        public LiveDataUpdateMode LiveDataUpdateMode
        {
            get => liveDataUpdateMode;
            set
            {
                if (liveDataUpdateMode == value)
                {
                    return;
                }
                liveDataUpdateMode = value;
                ObserveItems();
            }
        }

        /// <summary>
        /// Sort order of the records; the first descriptor sorts first.
        /// </summary>
        public ObservableCollection<SortDescriptor> SortDescriptors { get; }

        /// <summary>
        /// Grouping of the records; the first descriptor is used.
        /// </summary>
        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; }

        /// <summary>
        /// The records as displayed: grouped and sorted, without group objects. Each change makes a
        /// new read-only list, so a list read on one thread is never changed by another.
        /// </summary>
        public IList<object> DisplayItems => displayItems;

        /// <summary>
        /// Stored only.
        /// </summary>
        public bool IsDynamicBound { get; set; }

        /// <summary>
        /// Raised after the shaped items have been rebuilt.
        /// </summary>
        internal event EventHandler Changed;

        /// <summary>
        /// The collection being shaped.
        /// </summary>
        internal IEnumerable Source
        {
            get => source;
            set
            {
                if (ReferenceEquals(source, value))
                {
                    return;
                }
                if (source is INotifyCollectionChanged oldCollection)
                {
                    oldCollection.CollectionChanged -= OnSourceCollectionChanged;
                }
                source = value;
                if (source is INotifyCollectionChanged newCollection)
                {
                    newCollection.CollectionChanged += OnSourceCollectionChanged;
                }
                TakeItems();
            }
        }

        /// <summary>
        /// Whether a group descriptor is present.
        /// </summary>
        internal bool IsGrouped => GroupDescriptors.Count > 0;

        /// <summary>
        /// The groups in display order; empty when not grouped.
        /// </summary>
        internal IReadOnlyList<DataGroup> Groups => groups;

        /// <summary>
        /// Takes the source's items as they stand, on the thread that changed them, and reshapes.
        /// </summary>
        private void TakeItems()
        {
            items = source == null ? new List<object>() : source.Cast<object>().ToList();
            Refresh();
        }

        /// <summary>
        /// Rebuilds the shaped items from the items last taken, one change at a time.
        /// </summary>
        internal void Refresh()
        {
            lock (shaping)
            {
                var sorted = Sort(items);

                if (IsGrouped)
                {
                    var descriptor = GroupDescriptors[0];
                    var byKey = new Dictionary<object, DataGroup>();
                    var ordered = new List<DataGroup>();
                    foreach (var item in sorted)
                    {
                        var key = descriptor?.KeySelector != null
                            ? descriptor.KeySelector(item)
                            : GetPropertyValue(item, descriptor?.PropertyName);
                        if (!byKey.TryGetValue(key ?? NullKey, out var group))
                        {
                            group = new DataGroup(key);
                            byKey.Add(key ?? NullKey, group);
                            ordered.Add(group);
                        }
                        group.Add(item);
                    }
                    groups = ordered;
                    displayItems = ordered.SelectMany(g => g.Items).ToList().AsReadOnly();
                }
                else
                {
                    groups = Array.Empty<DataGroup>();
                    displayItems = sorted.AsReadOnly();
                }

                ObserveItems();
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reads a public property (or dotted path) of an item; the item itself for an empty name.
        /// </summary>
        internal static object GetPropertyValue(object item, string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return item;
            }
            var value = item;
            foreach (var part in propertyName.Split('.'))
            {
                if (value == null)
                {
                    return null;
                }
                var property = FindProperty(value.GetType(), part);
                if (property == null)
                {
                    return null;
                }
                value = property.GetValue(value);
            }
            return value;
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            lock (PropertyCache)
            {
                if (!PropertyCache.TryGetValue((type, name), out var property))
                {
                    property = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
                    PropertyCache[(type, name)] = property;
                }
                return property;
            }
        }

        private List<object> Sort(List<object> items)
        {
            IOrderedEnumerable<object> ordered = null;
            foreach (var descriptor in SortDescriptors.Where(d => d != null))
            {
                var name = descriptor.PropertyName;
                Func<object, object> key = item => GetPropertyValue(item, name);
                var descending = descriptor.Direction == ListSortDirection.Descending;
                if (ordered == null)
                {
                    ordered = descending
                        ? items.OrderByDescending(key, ValueComparer.Instance)
                        : items.OrderBy(key, ValueComparer.Instance);
                }
                else
                {
                    ordered = descending
                        ? ordered.ThenByDescending(key, ValueComparer.Instance)
                        : ordered.ThenBy(key, ValueComparer.Instance);
                }
            }
            return ordered == null ? items : ordered.ToList();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            TakeItems();
        }

        private void ObserveItems()
        {
            foreach (var item in observedItems)
            {
                item.PropertyChanged -= OnItemPropertyChanged;
            }
            observedItems.Clear();

            if (liveDataUpdateMode != LiveDataUpdateMode.AllowDataShaping || source == null)
            {
                return;
            }
            foreach (var item in items.OfType<INotifyPropertyChanged>())
            {
                item.PropertyChanged += OnItemPropertyChanged;
                observedItems.Add(item);
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var name = e.PropertyName;
            bool Named(string path) => !string.IsNullOrEmpty(path) && path.Split('.')[0] == name;

            if (string.IsNullOrEmpty(name)
                || SortDescriptors.Any(d => d != null && Named(d.PropertyName))
                || GroupDescriptors.Any(d => d != null && Named(d.PropertyName)))
            {
                Refresh();
            }
        }

        /// <summary>
        /// Orders property values: nulls first, then by IComparable, then by text.
        /// </summary>
        private sealed class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }
                if (x is IComparable comparable)
                {
                    try
                    {
                        return comparable.CompareTo(y);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }
    }

    /// <summary>
    /// One group of records: its key and its records in display order. Group header templates bind
    /// to Key (or to Items).
    /// </summary>
    internal sealed class DataGroup
    {
        private readonly List<object> items = new List<object>();

        internal DataGroup(object key)
        {
            Key = key;
            Items = items.AsReadOnly();
        }

        /// <summary>
        /// The group key: the KeySelector result, or the grouped property's value.
        /// </summary>
        public object Key { get; }

        /// <summary>
        /// The records of the group.
        /// </summary>
        public IList<object> Items { get; }

        internal void Add(object item)
        {
            items.Add(item);
        }
    }
}
