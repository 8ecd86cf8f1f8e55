// Stand-in for Syncfusion's Xamarin.Forms SfListView control (Syncfusion.SfListView.XForms),
// written for the RewardsApp project; not Syncfusion's code.
using System;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// Data of a tap on a list row.
    /// </summary>
    public class ItemTappedEventArgs : EventArgs
    {
        internal ItemTappedEventArgs(object itemData, ItemType itemType)
        {
            ItemData = itemData;
            ItemType = itemType;
        }

        /// <summary>
        /// The tapped record.
        /// </summary>
        public object ItemData { get; }

        /// <summary>
        /// Kind of the tapped row.
        /// </summary>
        public ItemType ItemType { get; }
    }
}
