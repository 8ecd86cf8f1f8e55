namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// ChangeUserNameBindingModel
    /// </summary>
    public partial class ChangeUserNameBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the ChangeUserNameBindingModel class.
        /// </summary>
        public ChangeUserNameBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the ChangeUserNameBindingModel class.
        /// </summary>
        public ChangeUserNameBindingModel(string oldName, string newName)
        {
            // OldName and NewName are required, but they may be equal or empty.
            OldName = oldName;
            NewName = newName;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "oldName")]
        public string OldName { get; set; }

        [JsonProperty(PropertyName = "newName")]
        public string NewName { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // OldName is checked first, so when both are null the error names OldName.
            if (OldName == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "OldName");
            }
            if (NewName == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "NewName");
            }
        }
    }
}
