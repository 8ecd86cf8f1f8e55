/*
 * Holds one order record read from JSON, tying a trade id, a bounty id and title, a status and an
 * employee name together. Newtonsoft.Json maps each camelCase key to its property.
 * OrdersTransferModel.SearchResult is a list of these.
 */
using System;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class OrderTransferModel
    {
         /// <summary>
         /// Deserialization goes through this constructor, so every property stays null until its
         /// JSON value is assigned.
         /// </summary>
         public OrderTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the OrderTransferModel class.
                 /// </summary>
        public OrderTransferModel(Guid? id = default(Guid?), Guid? tradeId = default(Guid?), Guid? bountyId = default(Guid?), string bountyTitle = default(string), string status = default(string), string createTime = default(string), string updateTime = default(string), string employeeName = default(string))
        {
            Id = id;
            TradeId = tradeId;
            BountyId = bountyId;
            BountyTitle = bountyTitle;
            Status = status;
            CreateTime = createTime;
            UpdateTime = updateTime;
            EmployeeName = employeeName;
            // The hook is called after all assignments. If no other part of the partial class
            // implements it, this call does nothing.
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public Guid? Id {get; set;}

        [JsonProperty(PropertyName = "tradeId")]
        public Guid? TradeId {get; set;}

        [JsonProperty(PropertyName = "bountyId")]
        public Guid? BountyId {get; set;}

        [JsonProperty(PropertyName = "bountyTitle")]
        public string BountyTitle {get; set;}

        [JsonProperty(PropertyName = "status")]
        public string Status {get; set;}

        /// <summary>
        /// CreateTime and UpdateTime stay as raw strings, so comparing or sorting orders by time
        /// needs the strings parsed first.
        /// </summary>
        [JsonProperty(PropertyName = "createTime")]
        public string CreateTime {get; set;}

        [JsonProperty(PropertyName = "updateTime")]
        public string UpdateTime {get; set;}

        [JsonProperty(PropertyName = "employeeName")]
        public string EmployeeName {get; set;}

    }
}
