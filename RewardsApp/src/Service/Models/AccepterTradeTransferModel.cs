namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// AccepterTrade
    /// </summary>
    public partial class AccepterTradeTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the AccepterTradeTransferModel class.
        /// </summary>
        public AccepterTradeTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AccepterTradeTransferModel class.
        /// </summary>
        public AccepterTradeTransferModel(System.Guid? tradeId = default(System.Guid?), string tradeStatus = default(string))
        {
            // Both fields are optional; TradeInfo in BountyAccepterTransferModel carries this
            // type.
            TradeId = tradeId;
            TradeStatus = tradeStatus;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "tradeId")]
        public System.Guid? TradeId { get; set; }

        /// <summary>
        /// TradeStatus is a free string; no set of allowed values is checked here.
        /// </summary>
        [JsonProperty(PropertyName = "tradeStatus")]
        public string TradeStatus { get; set; }

    }
}
