/*
 * Models for the user's own records: orders tied to a bounty trade, real-name audit submissions
 * and reports against bounties. OrderInfo and ReportInfo route Status, UpdateTime and EmployeeName
 * through SetProperty, inherited from BindableModel. Those are the only such setters in these
 * classes; the rest are plain auto-properties that assign directly.
 */
using System;
using Xamarin.Forms.Internals;

namespace RewardsApp.Models
{
    [Preserve(AllMembers = true)]
    public class OrderInfo : BindableModel
    {
        public Guid? Id { get; set; }
        public Guid? TradeId { get; set; }
        public Guid? BountyId { get; set; }
        public string BountyTitle { get; set; }

        /// <summary>
        /// Backing field for Status, passed to SetProperty by reference so the new value can be
        /// written in place.
        /// </summary>
        string status;
        public string Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        public string CreateTime { get; set; }

        string updateTime;
        public string UpdateTime
        {
            get { return updateTime; }
            set { SetProperty(ref updateTime, value); }
        }

        /// <summary>
        /// Backing field for EmployeeName, passed by reference to SetProperty.
        /// </summary>
        string empName;
        public string EmployeeName
        {
            get { return empName; }
            set { SetProperty(ref empName, value); }
        }
    }

    [Preserve(AllMembers = true)]
    public class RealNameAuditInfo : BindableModel
    {
        /// <summary>
        /// Unlike in the other models, Id and UserId are strings here rather than Guid?, so their
        /// values are kept as text without parsing.
        /// </summary>
        public string Id { get; set; }
        public string UserId { get; set; }
        public string RealName { get; set; }
        public string SSN { get; set; }
        /// <summary>
        /// IdCardA and IdCardB are strings here, whereas RealNameAuth holds the same names as
        /// ImageSource values.
        /// </summary>
        public string IdCardA { get; set; }
        public string IdCardB { get; set; }
        public string CreateTime { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class ReportInfo : BindableModel
    {
        public Guid? Id { get; set; }
        public Guid? ReporterId { get; set; }
        public string ReporterName { get; set; }
        public Guid? ReportedBountyId { get; set; }
        public string ReportedBountyTitle { get; set; }
        public string Content { get; set; }
        public string CreateTime { get; set; }

        string updateTime;
        public string UpdateTime
        {
            get { return updateTime; }
            set { SetProperty(ref updateTime, value); }
        }

        string status;
        public string Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        string empName;
        public string EmployeeName
        {
            get { return empName; }
            set { SetProperty(ref empName, value); }
        }
    }
}
