/*
 * Models for one trade: its summary, chat messages, progress steps and the actions available on
 * it. TradeInfo and TradeChatMessage hold plain auto-properties, while TradeProgress and
 * AvailableAction route every setter through the inherited SetProperty. TradeProgress carries a
 * Syncfusion StepStatus, the type used by that library's step progress bar.
 */
using System;
using Syncfusion.XForms.ProgressBar;
using Xamarin.Forms.Internals;

namespace RewardsApp.Models
{
    [Preserve(AllMembers = true)]
    public class TradeChatMessage
    {
        public string ChatterName { get; set; }
        public string ChatContent { get; set; }
        public string ChatTime { get; set; }
    }

    /// <summary>
    /// Derives from BindableModel yet declares no SetProperty-backed members; its values are only
    /// assigned directly.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TradeInfo : BindableModel
    {
        public Guid? Id { get; set; }

        public string Status { get; set; }

        public Guid? PublisherId { get; set; }
        public string PublisherName { get; set; }
        /// <summary>
        /// Credits are double? here, while BountyAccepter and BountyPublisher hold credits as int?.
        /// </summary>
        public double? PublisherCredit { get; set; }
        public Guid? AccepterId { get; set; }
        public string AccepterName { get; set; }
        public double? AccepterCredit { get; set; }
        public Guid? EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public Guid? BountyId { get; set; }
        public string BountyTitle { get; set; }
        public double? BountyAmount { get; set; }
        public bool? BountyManaged { get; set; }
        public string CreateTime { get; set; }
        public string UpdateTime { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class TradeProgress : BindableModel
    {
        string moment;
        public string OperateMoment
        {
            get { return moment; }
            set { SetProperty(ref moment, value); }
        }

        StepStatus step;
        public StepStatus StepStatus
        {
            get { return step; }
            set { SetProperty(ref step, value); }
        }

        string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Typed String, which is the same type as string; SetProperty stores the value in desc.
        /// </summary>
        string desc;
        public String Description
        {
            get { return desc; }
            set { SetProperty(ref desc, value); }
        }
    }

    [Preserve(AllMembers = true)]
    public class AvailableAction : BindableModel
    {
        /// <summary>
        /// AvailableAction pairs a caption with the TargetTradeStaus value held in this status
        /// field.
        /// </summary>
        string status;
        public string TargetTradeStaus
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        string cap;
        public string Caption
        {
            get { return cap; }
            set { SetProperty(ref cap, value); }
        }
    }
}
