/*
 * Carries user data to and from JSON, mapping each property to a camelCase field name through
 * JsonProperty.
 */
namespace RewardsApp.Service.Models
{
    using System;

    using Newtonsoft.Json;

    public class UserTransferModel
    {
        /// <summary>
        /// Leaves every property null.
        /// </summary>
        public UserTransferModel()
        {
        }

        /// <summary>
        /// Every argument is optional and nullable, so callers can set only the fields they need
        /// while omitted ones stay null.
        /// </summary>
        public UserTransferModel(Guid? id = null, string userName = null, string email = null, string phoneNumber = null, int? credit = null)
        {
            this.Id = id;
            this.UserName = userName;
            this.Email = email;
            this.PhoneNumber = phoneNumber;
            this.Credit = credit;
        }

        [JsonProperty("id")]
        public Guid? Id { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("credit")]
        public int? Credit { get; set; }
    }
}
