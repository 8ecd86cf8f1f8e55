namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// AccepterInTrade
    /// </summary>
    public partial class AccepterInTradeTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the AccepterInTradeTransferModel class.
        /// </summary>
        public AccepterInTradeTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AccepterInTradeTransferModel class.
        /// </summary>
        public AccepterInTradeTransferModel(System.Guid? accepterId = default(System.Guid?), string accepterName = default(string), int? credit = default(int?))
        {
            // Every argument is optional, so a model built with no arguments serialises with all
            // fields null.
            AccepterId = accepterId;
            AccepterName = accepterName;
            Credit = credit;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "accepterId")]
        public System.Guid? AccepterId { get; set; }

        [JsonProperty(PropertyName = "accepterName")]
        public string AccepterName { get; set; }

        /// <summary>
        /// Credit is a nullable int, distinct from Amount, which is a double in the bounty models.
        /// </summary>
        [JsonProperty(PropertyName = "credit")]
        public int? Credit { get; set; }

    }
}
