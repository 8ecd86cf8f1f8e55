namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// BountyInTrade
    /// </summary>
    public partial class BountyInTradeTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the BountyInTradeTransferModel class.
        /// </summary>
        public BountyInTradeTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the BountyInTradeTransferModel class.
        /// </summary>
        public BountyInTradeTransferModel(System.Guid? bountyId = default(System.Guid?), string title = default(string), double? amount = default(double?), bool? managed = default(bool?))
        {
            // BountyId is a Guid here, unlike the string BountyId in the binding models.
            BountyId = bountyId;
            Title = title;
            Amount = amount;
            // Managed is nullable, so null means the field was absent, not false.
            Managed = managed;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "bountyId")]
        public System.Guid? BountyId { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public double? Amount { get; set; }

        [JsonProperty(PropertyName = "managed")]
        public bool? Managed { get; set; }

    }
}
