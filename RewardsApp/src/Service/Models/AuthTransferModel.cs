/*
 * Holds token and user fields that travel as JSON, each property mapped to a camelCase key by its
 * JsonProperty attribute. No property is checked or required, so any of them is null after
 * deserialization when its key is absent.
 */
namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Auth
    /// </summary>
    public partial class AuthTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the AuthTransferModel class.
        /// </summary>
        public AuthTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AuthTransferModel class.
        /// </summary>
        public AuthTransferModel(string token = default(string), string refreshToken = default(string), string userId = default(string), string userName = default(string), bool? isEmployee = default(bool?), string realNameStatus = default(string), string issuedDateUtc = default(string), string expiresDateUtc = default(string))
        {
            // Every parameter is optional and defaults to null, so a caller can pass only the
            // fields it has.
            Token = token;
            RefreshToken = refreshToken;
            UserId = userId;
            UserName = userName;
            IsEmployee = isEmployee;
            RealNameStatus = realNameStatus;
            IssuedDateUtc = issuedDateUtc;
            ExpiresDateUtc = expiresDateUtc;
            // CustomInit runs after all assignments, so any defaults it sets would replace the
            // arguments just stored.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        [JsonProperty(PropertyName = "refreshToken")]
        public string RefreshToken { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }

        /// <summary>
        /// A nullable bool, so a missing key reads as null rather than false, and callers must
        /// handle null on its own.
        /// </summary>
        [JsonProperty(PropertyName = "isEmployee")]
        public bool? IsEmployee { get; set; }

        [JsonProperty(PropertyName = "realNameStatus")]
        public string RealNameStatus { get; set; }

        /// <summary>
        /// Both moments stay raw strings, and nothing here parses or compares them.
        /// </summary>
        [JsonProperty(PropertyName = "issuedDateUtc")]
        public string IssuedDateUtc { get; set; }

        [JsonProperty(PropertyName = "expiresDateUtc")]
        public string ExpiresDateUtc { get; set; }

    }
}
