/*
 * Describes one accepter of a bounty as a JSON-mapped record: id, name, credit, accept and update
 * times, acceptance status, and a nested AccepterTradeTransferModel under the tradeInfo key. The
 * constructor stores each optional argument, then calls the CustomInit hook, and no member checks
 * its value.
 */
namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// BountyAccepter
    /// </summary>
    public partial class BountyAccepterTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the BountyAccepterTransferModel class.
        /// </summary>
        public BountyAccepterTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the BountyAccepterTransferModel class.
        /// </summary>
        public BountyAccepterTransferModel(System.Guid? id = default(System.Guid?), string name = default(string), int? credit = default(int?), string acceptTime = default(string), string updateTime = default(string), string acceptStatus = default(string), AccepterTradeTransferModel tradeInfo = default(AccepterTradeTransferModel))
        {
            Id = id;
            Name = name;
            Credit = credit;
            AcceptTime = acceptTime;
            UpdateTime = updateTime;
            AcceptStatus = acceptStatus;
            // TradeInfo keeps a reference to the passed object, not a copy, so later changes to
            // that object show up here; it stays null when none is given.
            TradeInfo = tradeInfo;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public System.Guid? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Credit is an int?, so an absent value stays null instead of becoming 0.
        /// </summary>
        [JsonProperty(PropertyName = "credit")]
        public int? Credit { get; set; }

        /// <summary>
        /// Both times are kept as unparsed strings in whatever form the JSON carried.
        /// </summary>
        [JsonProperty(PropertyName = "acceptTime")]
        public string AcceptTime { get; set; }

        [JsonProperty(PropertyName = "updateTime")]
        public string UpdateTime { get; set; }

        [JsonProperty(PropertyName = "acceptStatus")]
        public string AcceptStatus { get; set; }

        [JsonProperty(PropertyName = "tradeInfo")]
        public AccepterTradeTransferModel TradeInfo { get; set; }

    }
}
