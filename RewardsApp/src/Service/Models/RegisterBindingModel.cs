using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class RegisterBindingModel
    {
         public RegisterBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the RegisterBindingModel
                 /// class.
                 /// </summary>
                 /// <param name="password">Required</param>
                 /// <param name="confirmPassword">Required</param>
                 /// <param name="userName">Required</param>
                 /// <param name="code">Required</param>
                 /// <param name="token">Required</param>
        public RegisterBindingModel(string password, string confirmPassword, string userName, string code, string token)
        {
            Password = password;
            ConfirmPassword = confirmPassword;
            UserName = userName;
            Code = code;
            Token = token;
            CustomInit();
        }

        partial void CustomInit();

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "password")]
        public string Password {get; set;}

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "confirmPassword")]
        public string ConfirmPassword {get; set;}

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "userName")]
        public string UserName {get; set;}

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "code")]
        public string Code {get; set;}

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "token")]
        public string Token {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // This checks only for null. It does not check length or that Password equals
            // ConfirmPassword.
            if (Password == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Password");
            }
            if (ConfirmPassword == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "ConfirmPassword");
            }
            if (UserName == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "UserName");
            }
            // Code and Token are both required. This class does not check any link between them.
            if (Code == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Code");
            }
            if (Token == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Token");
            }
        }
    }
}
