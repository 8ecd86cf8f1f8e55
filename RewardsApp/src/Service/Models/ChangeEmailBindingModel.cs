namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// ChangeEmailBindingModel
    /// </summary>
    public partial class ChangeEmailBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the ChangeEmailBindingModel class.
        /// </summary>
        public ChangeEmailBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the ChangeEmailBindingModel class.
        /// </summary>
        public ChangeEmailBindingModel(string code, string token)
        {
            // Code and Token are required constructor arguments, checked for null only in
            // Validate.
            Code = code;
            Token = token;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Code is checked first, so when both are null the error names Code.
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
