/*
 * Carries the publisher part of a trade view: an id, a name and an integer Credit.
 * TradeAggregateTransferModel.Publisher holds one of these.
 */
using System;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class PublisherInTradeTransferModel
    {
         public PublisherInTradeTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the
                 /// PublisherInTradeTransferModel class.
                 /// </summary>
        public PublisherInTradeTransferModel(Guid? publisherId = default(Guid?), string publisherName = default(string), int? credit = default(int?))
        {
            // Arguments are assigned as passed, and nothing is range-checked.
            PublisherId = publisherId;
            PublisherName = publisherName;
            Credit = credit;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "publisherId")]
        public Guid? PublisherId {get; set;}

        [JsonProperty(PropertyName = "publisherName")]
        public string PublisherName {get; set;}

        /// <summary>
        /// Credit is nullable, so null here means the value was missing, not zero.
        /// </summary>
        [JsonProperty(PropertyName = "credit")]
        public int? Credit {get; set;}

    }
}
