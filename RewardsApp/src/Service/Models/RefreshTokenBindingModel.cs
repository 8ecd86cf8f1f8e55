using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class RefreshTokenBindingModel
    {
         public RefreshTokenBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the
                 /// RefreshTokenBindingModel class.
                 /// </summary>
                 /// <param name="refreshToken">Required</param>
                 /// <param name="accessToken">Required</param>
        public RefreshTokenBindingModel(string refreshToken, string accessToken)
        {
            RefreshToken = refreshToken;
            AccessToken = accessToken;
            CustomInit();
        }

        partial void CustomInit();

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "refreshToken")]
        public string RefreshToken {get; set;}

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "accessToken")]
        public string AccessToken {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            if (RefreshToken == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "RefreshToken");
            }
            // An empty AccessToken passes; only null is rejected.
            if (AccessToken == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "AccessToken");
            }
        }
    }
}
