/*
 * Carries one notification as read from JSON. Newtonsoft.Json fills each property through its
 * JsonProperty key. Every property is nullable or a reference type, so a key that is absent from
 * the payload simply stays null.
 */
using System;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class NotificationTransferModel
    {
         public NotificationTransferModel()
        {
            // Newtonsoft.Json deserializes through this parameterless constructor. Here CustomInit
            // runs before any property is set, unlike in the other constructor.
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the
                 /// NotificationTransferModel class.
                 /// </summary>
        public NotificationTransferModel(Guid? id = default(Guid?), Guid? bountyId = default(Guid?), string bountyTitle = default(string), string notificationType = default(string), string createTime = default(string), bool? isRead = default(bool?))
        {
            Id = id;
            BountyId = bountyId;
            BountyTitle = bountyTitle;
            NotificationType = notificationType;
            CreateTime = createTime;
            IsRead = isRead;
            // CustomInit runs last, so any implementation in another part of this partial class
            // sees the assigned values.
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public Guid? Id {get; set;}

        [JsonProperty(PropertyName = "bountyId")]
        public Guid? BountyId {get; set;}

        [JsonProperty(PropertyName = "bountyTitle")]
        public string BountyTitle {get; set;}

        [JsonProperty(PropertyName = "notificationType")]
        public string NotificationType {get; set;}

        /// <summary>
        /// CreateTime is kept as a string, so this model does no date parsing.
        /// </summary>
        [JsonProperty(PropertyName = "createTime")]
        public string CreateTime {get; set;}

        [JsonProperty(PropertyName = "isRead")]
        public bool? IsRead {get; set;}

    }
}
