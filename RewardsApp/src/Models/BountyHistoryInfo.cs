/*
 * Plain data holders for a bounty's history view: the bounty itself, its publisher, its accepters
 * and its comments. None of them notify on change, so a bound view only sees the values present
 * when it binds. Most ids and numbers are nullable, so they can be null rather than defaulting to
 * zero.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace RewardsApp.Models
{
    /// <summary>
    /// Preserve(AllMembers = true) keeps these members from being stripped by the Xamarin linker,
    /// which matters for properties that are reached only through reflection or bindings.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BountyAccepter
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public int? Credit { get; set; }
        public string AcceptTime { get; set; }
        public string UpdateTime { get; set; }
        public string AcceptStatus { get; set; }
        public Guid? TradeId { get; set; }
        public string TradeStatus { get; set; }
        /// <summary>
        /// Both flags are stored as given; nothing here derives them from TradeStatus or
        /// AcceptStatus.
        /// </summary>
        public bool CanTradeBeOpened { get; set; }
        public bool CanTradeBeCanceled { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class BountyComment
    {
        public Guid? Id { get; set; }
        public Guid? CommenterId { get; set; }
        public string CommenterName { get; set; }
        public string Content { get; set; }
        public string CommentTime { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class BountyInfo
    {
        public Guid? Id { get; set; }
        public string Title { get; set; }
        public decimal? Amount { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// Location items are typed as object, so the shape of each element is left to whatever
        /// fills the list.
        /// </summary>
        public List<object> Location { get; set; }
        public string Description { get; set; }
        public bool? Managed { get; set; }
        public bool? TargetMany { get; set; }
        public String StartMoment { get; set; }
        public String ExpireMoment { get; set; }
        public string Status { get; set; }
        public bool? Reported { get; set; }
        public string CreateTime { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class BountyPublisher
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public string PublishTime { get; set; }
        public int? Credit { get; set; }
    }
}
