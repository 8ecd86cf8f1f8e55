namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// ChangePasswordBindingModel
    /// </summary>
    public partial class ChangePasswordBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the ChangePasswordBindingModel class.
        /// </summary>
        public ChangePasswordBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the ChangePasswordBindingModel class.
        /// </summary>
        public ChangePasswordBindingModel(string oldPassword, string newPassword, string confirmNewPassword)
        {
            // All three passwords are required; nothing here checks that NewPassword equals
            // ConfirmNewPassword.
            OldPassword = oldPassword;
            NewPassword = newPassword;
            ConfirmNewPassword = confirmNewPassword;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "oldPassword")]
        public string OldPassword { get; set; }

        [JsonProperty(PropertyName = "newPassword")]
        public string NewPassword { get; set; }

        [JsonProperty(PropertyName = "confirmNewPassword")]
        public string ConfirmNewPassword { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Checks run in field order, and the first null field is the one reported.
            if (OldPassword == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "OldPassword");
            }
            if (NewPassword == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "NewPassword");
            }
            // ConfirmNewPassword is only checked for null, not compared with NewPassword.
            if (ConfirmNewPassword == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "ConfirmNewPassword");
            }
        }
    }
}
