/*
 * Holds a bounty's amount, title, status, publish time and audit flag as read from JSON by
 * Newtonsoft.Json. Every property is nullable, so a key the payload omits stays null.
 */
using System;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class PublishedBountyTransferModel
    {
         public PublishedBountyTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the
                 /// PublishedBountyTransferModel class.
                 /// </summary>
        public PublishedBountyTransferModel(Guid? id = default(Guid?), double? amount = default(double?), string title = default(string), string status = default(string), string publishTime = default(string), bool? auditPass = default(bool?))
        {
            Id = id;
            Amount = amount;
            Title = title;
            Status = status;
            PublishTime = publishTime;
            AuditPass = auditPass;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public Guid? Id {get; set;}

        /// <summary>
        /// Amount is a double, so values such as 0.1 cannot be held exactly and sums of amounts may
        /// show binary rounding.
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public double? Amount {get; set;}

        [JsonProperty(PropertyName = "title")]
        public string Title {get; set;}

        [JsonProperty(PropertyName = "status")]
        public string Status {get; set;}

        [JsonProperty(PropertyName = "publishTime")]
        public string PublishTime {get; set;}

        /// <summary>
        /// AuditPass has three states: true, false, and null when the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "auditPass")]
        public bool? AuditPass {get; set;}

    }
}
