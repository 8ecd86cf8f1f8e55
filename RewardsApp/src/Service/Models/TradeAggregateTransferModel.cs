/*
 * Gathers one trade's data into a single JSON object: the trade itself, its bounty, publisher,
 * accepter and employee parts, and the list of log entries. Newtonsoft.Json builds each nested
 * object from its own key, so one response fills the whole tree. Any part missing from the payload
 * stays null.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace RewardsApp.Service.Models
{
    public  partial class TradeAggregateTransferModel
    {
         /// <summary>
         /// Used when deserializing, so nested models are created only for keys present in the
         /// JSON.
         /// </summary>
         public TradeAggregateTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the TradeAggregateTransferModel
                 /// class.
                 /// </summary>
        public TradeAggregateTransferModel(TradeTransferModel trade = default(TradeTransferModel), BountyInTradeTransferModel bounty = default(BountyInTradeTransferModel), PublisherInTradeTransferModel publisher = default(PublisherInTradeTransferModel), AccepterInTradeTransferModel accepter = default(AccepterInTradeTransferModel), EmployeeInTradeTransferModel employee = default(EmployeeInTradeTransferModel), IList<TradeLogTransferModel> tradeLogs = default(IList<TradeLogTransferModel>))
        {
            Trade = trade;
            Bounty = bounty;
            Publisher = publisher;
            Accepter = accepter;
            Employee = employee;
            // TradeLogs is stored as given and keeps the source list's order, since nothing here
            // sorts it.
            TradeLogs = tradeLogs;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "trade")]
        public TradeTransferModel Trade {get; set;}

        [JsonProperty(PropertyName = "bounty")]
        public BountyInTradeTransferModel Bounty {get; set;}

        [JsonProperty(PropertyName = "publisher")]
        public PublisherInTradeTransferModel Publisher {get; set;}

        [JsonProperty(PropertyName = "accepter")]
        public AccepterInTradeTransferModel Accepter {get; set;}

        /// <summary>
        /// Employee may be null independently of the other parts.
        /// </summary>
        [JsonProperty(PropertyName = "employee")]
        public EmployeeInTradeTransferModel Employee {get; set;}

        [JsonProperty(PropertyName = "tradeLogs")]
        public IList<TradeLogTransferModel> TradeLogs {get; set;}

    }
}
