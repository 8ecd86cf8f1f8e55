/*
 * Holds the core trade record as read from JSON: an id, a status string and two timestamps.
 * TradeAggregateTransferModel.Trade nests it alongside the bounty, the parties and the logs.
 */
using System;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class TradeTransferModel
    {
         public TradeTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the TradeTransferModel class.
                 /// </summary>
        public TradeTransferModel(Guid? id = default(Guid?), string status = default(string), string createTime = default(string), string updateTime = default(string))
        {
            Id = id;
            Status = status;
            CreateTime = createTime;
            UpdateTime = updateTime;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public Guid? Id {get; set;}

        /// <summary>
        /// Status is a plain string, as is TradeStatusChangeBindingModel.NewStatus, so this model
        /// does not constrain the allowed values.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status {get; set;}

        [JsonProperty(PropertyName = "createTime")]
        public string CreateTime {get; set;}

        [JsonProperty(PropertyName = "updateTime")]
        public string UpdateTime {get; set;}

    }
}
