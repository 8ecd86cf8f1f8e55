// Stand-in for Syncfusion's Xamarin.Forms SfListView control (Syncfusion.SfListView.XForms),
// written for the RewardsApp project; not Syncfusion's code.
namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// How item heights are found. Stored only.
    /// </summary>
    public enum AutoFitMode
    {
        None,
        Height,
        DynamicHeight
    }

    /// <summary>
    /// How items may be selected. Stored only.
    /// </summary>
    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple
    }

    /// <summary>
    /// Scroll direction of the list. Stored only.
    /// </summary>
    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    /// <summary>
    /// Whether and how more items are loaded.
    /// </summary>
    public enum LoadMoreOption
    {
        None,
        Manual,
        Auto,
        AutoOnScroll
    }

    /// <summary>
    /// Where the load-more view sits.
    /// </summary>
    public enum LoadMorePosition
    {
        Top,
        Bottom
    }

    /// <summary>
    /// Whether item views are reused. Stored only.
    /// </summary>
    public enum ListViewCachingStrategy
    {
        RecycleTemplate,
        CreateNewTemplate
    }

    /// <summary>
    /// Kind of a displayed row.
    /// </summary>
    public enum ItemType
    {
        Record,
        GroupHeader,
        Header,
        Footer,
        LoadMore
    }

    /// <summary>
    /// Gesture that selects an item. Stored only.
    /// </summary>
    public enum SelectionGesture
    {
        Tap,
        DoubleTap,
        Hold
    }
}
