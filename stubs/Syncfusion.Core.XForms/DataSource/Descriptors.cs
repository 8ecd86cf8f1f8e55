// Stand-in for Syncfusion's data source library (Syncfusion.DataSource), written for the
// RewardsApp project; not Syncfusion's code.
using System;

namespace Syncfusion.DataSource
{
    /// <summary>
    /// Sorts records by a property, read by reflection.
    /// </summary>
    public class SortDescriptor
    {
        /// <summary>
        /// Name of the property to sort by.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Ascending (default) or descending.
        /// </summary>
        public ListSortDirection Direction { get; set; }
    }

    /// <summary>
    /// Groups records by KeySelector's result, or by a property when no selector is set.
    /// </summary>
    public class GroupDescriptor
    {
        /// <summary>
        /// Name of the property to group by; also the property whose change regroups live data.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Computes a record's group key.
        /// </summary>
        public Func<object, object> KeySelector { get; set; }
    }

    /// <summary>
    /// How changes to the records are followed.
    /// </summary>
    public enum LiveDataUpdateMode
    {
        Default,
        AllowDataShaping,
        AllowSummaryUpdate
    }

    /// <summary>
    /// Sort direction.
    /// </summary>
    public enum ListSortDirection
    {
        Ascending,
        Descending
    }
}
