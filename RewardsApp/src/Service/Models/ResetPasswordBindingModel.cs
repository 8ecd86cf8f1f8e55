using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class ResetPasswordBindingModel
    {
         public ResetPasswordBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the ResetPasswordBindingModel
                 /// class.
                 /// </summary>
                 /// <param name="newPassword">Required</param>
                 /// <param name="token">Required</param>
                 /// <param name="code">Required</param>
        public ResetPasswordBindingModel(string newPassword, string token, string code, string confirmNewPassword = default(string))
        {
            NewPassword = newPassword;
            ConfirmNewPassword = confirmNewPassword;
            Token = token;
            Code = code;
            CustomInit();
        }

        partial void CustomInit();

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "newPassword")]
        public string NewPassword {get; set;}

        [JsonProperty(PropertyName = "confirmNewPassword")]
        public string ConfirmNewPassword {get; set;}

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "token")]
        public string Token {get; set;}

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "code")]
        public string Code {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only null is rejected; there is no length or strength check.
            if (NewPassword == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "NewPassword");
            }
            if (Token == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Token");
            }
            if (Code == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Code");
            }
        }
    }
}
