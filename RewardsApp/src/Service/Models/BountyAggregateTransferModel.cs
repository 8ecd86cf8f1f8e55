namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// BountyAggregate
    /// </summary>
    public partial class BountyAggregateTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the BountyAggregateTransferModel class.
        /// </summary>
        public BountyAggregateTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the BountyAggregateTransferModel class.
        /// </summary>
        public BountyAggregateTransferModel(BountyTransferModel bounty = default(BountyTransferModel), BountyPublisherTransferModel publisher = default(BountyPublisherTransferModel), System.Collections.Generic.IList<BountyAccepterTransferModel> accepters = default(System.Collections.Generic.IList<BountyAccepterTransferModel>))
        {
            // Any part may be null; Accepters in particular can be null as well as empty.
            Bounty = bounty;
            Publisher = publisher;
            Accepters = accepters;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "bounty")]
        public BountyTransferModel Bounty { get; set; }

        [JsonProperty(PropertyName = "publisher")]
        public BountyPublisherTransferModel Publisher { get; set; }

        /// <summary>
        /// Accepters lists BountyAccepterTransferModel entries, each with its own optional
        /// TradeInfo.
        /// </summary>
        [JsonProperty(PropertyName = "accepters")]
        public System.Collections.Generic.IList<BountyAccepterTransferModel> Accepters { get; set; }

    }
}
