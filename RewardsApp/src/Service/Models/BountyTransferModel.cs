/*
 * Holds a bounty's full set of fields as read from or written to JSON: id, title, amount,
 * category, location list, description, three nullable flags, start and expire moments, status and
 * creation time. The parameterised constructor takes every field as an optional argument, assigns
 * them in declaration order, then calls CustomInit. BountyAggregateTransferModel nests one of
 * these under its bounty key beside the publisher and the accepter list.
 */
namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Bounty
    /// </summary>
    public partial class BountyTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the BountyTransferModel class.
        /// </summary>
        public BountyTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the BountyTransferModel class.
        /// </summary>
        public BountyTransferModel(System.Guid? id = default(System.Guid?), string title = default(string), double? amount = default(double?), string category = default(string), System.Collections.Generic.IList<string> location = default(System.Collections.Generic.IList<string>), string description = default(string), bool? managed = default(bool?), bool? targetMany = default(bool?), string startMoment = default(string), string expireMoment = default(string), string status = default(string), bool? reported = default(bool?), string createTime = default(string))
        {
            Id = id;
            Title = title;
            // Amount is a double?, so fractions are held as binary floating point; 0.1 + 0.2 does
            // not equal exactly 0.3, which matters if amounts are summed or compared for equality.
            Amount = amount;
            Category = category;
            Location = location;
            Description = description;
            // Managed, TargetMany and Reported are bool?, where null means the value was not
            // given, not false.
            Managed = managed;
            TargetMany = targetMany;
            // Start and expiry are plain strings, and nothing here checks that ExpireMoment comes
            // after StartMoment.
            StartMoment = startMoment;
            ExpireMoment = expireMoment;
            Status = status;
            Reported = reported;
            CreateTime = createTime;
            // CustomInit runs last, so defaults it sets would override the arguments above.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public System.Guid? Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public double? Amount { get; set; }

        [JsonProperty(PropertyName = "category")]
        public string Category { get; set; }

        /// <summary>
        /// The list is held by reference, so edits made through another holder of the same list
        /// show up here.
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public System.Collections.Generic.IList<string> Location { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "managed")]
        public bool? Managed { get; set; }

        [JsonProperty(PropertyName = "targetMany")]
        public bool? TargetMany { get; set; }

        [JsonProperty(PropertyName = "startMoment")]
        public string StartMoment { get; set; }

        [JsonProperty(PropertyName = "expireMoment")]
        public string ExpireMoment { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "reported")]
        public bool? Reported { get; set; }

        [JsonProperty(PropertyName = "createTime")]
        public string CreateTime { get; set; }

    }
}
