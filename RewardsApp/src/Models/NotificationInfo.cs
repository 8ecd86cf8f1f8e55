/*
 * Data for notifications, search results and a province-to-cities area list. Only
 * Notification.IsRead goes through the inherited SetProperty; every other member here is a plain
 * auto-property.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace RewardsApp.Models
{
    [Preserve(AllMembers = true)]
    public class Area
    {
        public int Id { get; set; }
        public string Province { get; set; }
        public List<string> Cities { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class Notification : BindableModel
    {
        public Guid? Id { get; set; }
        /// <summary>
        /// BountyId is a non-nullable Guid, so it holds Guid.Empty when unset rather than null.
        /// </summary>
        public Guid BountyId { get; set; }
        public string BountyTitle { get; set; }
        public string NotificationType { get; set; }
        public string CreateTime { get; set; }

        bool isRead;
        public bool IsRead
        {
            get { return isRead; }
            set { SetProperty(ref isRead, value); }
        }
    }

    [Preserve(AllMembers = true)]
    public class SearchResult
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// Location is an ObservableCollection here, unlike the List used in BountyInfo.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> Location { get; set; }
        public string Description { get; set; }
        public bool Managed { get; set; }
        public bool TargetMany { get; set; }
    }
}
