namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// ChangeEmailCodeBindingModel
    /// </summary>
    public partial class ChangeEmailCodeBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the ChangeEmailCodeBindingModel class.
        /// </summary>
        public ChangeEmailCodeBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the ChangeEmailCodeBindingModel class.
        /// </summary>
        public ChangeEmailCodeBindingModel(string newEmail)
        {
            // NewEmail is required but its format is not checked here.
            NewEmail = newEmail;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "newEmail")]
        public string NewEmail { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only null is rejected; an empty or malformed address passes.
            if (NewEmail == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "NewEmail");
            }
        }
    }
}
