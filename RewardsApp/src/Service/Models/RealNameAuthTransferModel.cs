/*
 * Holds one real-name authentication record as read from JSON by Newtonsoft.Json, with its
 * identity text fields, an audit flag and a creation time. Id and UserId are plain strings, so any
 * text is accepted and no Guid format check happens when they are read.
 */
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class RealNameAuthTransferModel
    {
         /// <summary>
         /// Used for deserialization, so every property starts as null.
         /// </summary>
         public RealNameAuthTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the
                 /// RealNameAuthTransferModel class.
                 /// </summary>
        public RealNameAuthTransferModel(string id = default(string), string userId = default(string), string realName = default(string), string ssn = default(string), string idCardA = default(string), string idCardB = default(string), bool? audited = default(bool?), string createTime = default(string))
        {
            Id = id;
            UserId = userId;
            RealName = realName;
            Ssn = ssn;
            IdCardA = idCardA;
            IdCardB = idCardB;
            // Audited is nullable: true, false, or null when the key is missing.
            Audited = audited;
            CreateTime = createTime;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public string Id {get; set;}

        [JsonProperty(PropertyName = "userId")]
        public string UserId {get; set;}

        [JsonProperty(PropertyName = "realName")]
        public string RealName {get; set;}

        [JsonProperty(PropertyName = "ssn")]
        public string Ssn {get; set;}

        /// <summary>
        /// IdCardA and IdCardB are plain strings, and this model neither reads nor interprets their
        /// contents.
        /// </summary>
        [JsonProperty(PropertyName = "idCardA")]
        public string IdCardA {get; set;}

        [JsonProperty(PropertyName = "idCardB")]
        public string IdCardB {get; set;}

        [JsonProperty(PropertyName = "audited")]
        public bool? Audited {get; set;}

        [JsonProperty(PropertyName = "createTime")]
        public string CreateTime {get; set;}

    }
}
