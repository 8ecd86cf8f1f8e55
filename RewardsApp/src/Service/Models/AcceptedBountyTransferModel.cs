namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// AcceptedBounty
    /// </summary>
    public partial class AcceptedBountyTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the AcceptedBountyTransferModel class.
        /// </summary>
        public AcceptedBountyTransferModel()
        {
          // CustomInit is a partial method; if no other part of this class implements it, the call
          // is removed at compile time and all properties stay null.
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AcceptedBountyTransferModel class.
        /// </summary>
        public AcceptedBountyTransferModel(System.Guid? id = default(System.Guid?), double? amount = default(double?), string title = default(string), string status = default(string), string acceptTime = default(string))
        {
            Id = id;
            Amount = amount;
            Title = title;
            Status = status;
            AcceptTime = acceptTime;
            // CustomInit runs after the assignments, so any defaults it sets overwrite the
            // constructor arguments.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public System.Guid? Id { get; set; }

        /// <summary>
        /// Amount is a double, so sums of amounts can pick up binary rounding error.
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public double? Amount { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// AcceptTime is sent and received as a raw string and is never parsed here.
        /// </summary>
        [JsonProperty(PropertyName = "acceptTime")]
        public string AcceptTime { get; set; }

    }
}
