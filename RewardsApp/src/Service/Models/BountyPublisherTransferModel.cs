namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// BountyPublisher
    /// </summary>
    public partial class BountyPublisherTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the BountyPublisherTransferModel class.
        /// </summary>
        public BountyPublisherTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the BountyPublisherTransferModel class.
        /// </summary>
        public BountyPublisherTransferModel(System.Guid? id = default(System.Guid?), string name = default(string), string publishTime = default(string), int? credit = default(int?))
        {
            // Credit here is the publisher's credit, not the bounty amount.
            Id = id;
            Name = name;
            PublishTime = publishTime;
            Credit = credit;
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

        [JsonProperty(PropertyName = "publishTime")]
        public string PublishTime { get; set; }

        [JsonProperty(PropertyName = "credit")]
        public int? Credit { get; set; }

    }
}
