/*
 * Models for bounties a user has published and accepted, exposed to data binding. Only AuditPass
 * and Status set their values through SetProperty. The other properties are plain auto-properties,
 * so their setters raise no change notification.
 */
using System;

namespace RewardsApp.Models
{
    /// <summary>
    /// Keeps all members through linking, because bindings reach them by reflection at run time.
    /// </summary>
    [Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public class PublishedBounty : BindableModel
    {
        public Guid Id { get; set; }
        public decimal Amount { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Null means the audit has not decided yet.
        /// </summary>
        bool? auditPass;
        public bool? AuditPass
        {
            get { return auditPass; }
            set { SetProperty(ref auditPass, value); }
        }

        string status;
        public String Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        /// <summary>
        /// Stored as text, not a date; this class does no parsing or formatting.
        /// </summary>
        public string PublishTime { get; set; }
    }

    [Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public class AcceptedBounty : BindableModel
    {
        public Guid Id { get; set; }
        public decimal Amount { get; set; }
        public string Title { get; set; }

        string status;
        public String Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        public string AcceptTime { get; set; }
    }
}
