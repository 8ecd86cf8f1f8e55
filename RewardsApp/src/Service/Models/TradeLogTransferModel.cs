/*
 * Records one step in a trade's history as read from JSON: who acted, the status the trade moved
 * to, when, and a note. TradeAggregateTransferModel.TradeLogs holds a list of these.
 */
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class TradeLogTransferModel
    {
         public TradeLogTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the TradeLogTransferModel
                 /// class.
                 /// </summary>
        public TradeLogTransferModel(string operatorName = default(string), string targetTradeStatus = default(string), string logTime = default(string), string note = default(string))
        {
            // Every parameter defaults to null, so unset fields stay null.
            OperatorName = operatorName;
            TargetTradeStatus = targetTradeStatus;
            LogTime = logTime;
            Note = note;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "operatorName")]
        public string OperatorName {get; set;}

        /// <summary>
        /// TargetTradeStatus is free text, not an enum, so any status string in the JSON is
        /// accepted.
        /// </summary>
        [JsonProperty(PropertyName = "targetTradeStatus")]
        public string TargetTradeStatus {get; set;}

        [JsonProperty(PropertyName = "logTime")]
        public string LogTime {get; set;}

        [JsonProperty(PropertyName = "note")]
        public string Note {get; set;}

    }
}
