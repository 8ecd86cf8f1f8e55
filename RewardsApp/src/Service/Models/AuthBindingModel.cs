namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// AuthBindingModel
    /// </summary>
    public partial class AuthBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the AuthBindingModel class.
        /// </summary>
        public AuthBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AuthBindingModel class.
        /// </summary>
        public AuthBindingModel(string account, string password)
        {
            // Account and Password are required constructor arguments, but null is still accepted
            // until Validate runs.
            Account = account;
            Password = password;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "account")]
        public string Account { get; set; }

        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only null is rejected; an empty Account or Password passes this check.
            if (Account == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Account");
            }
            // Checks run in order, so when both fields are null the error names Account and not
            // Password.
            if (Password == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Password");
            }
        }
    }
}
