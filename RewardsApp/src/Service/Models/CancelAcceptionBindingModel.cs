namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// CancelAcceptionBindingModel
    /// </summary>
    public partial class CancelAcceptionBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the CancelAcceptionBindingModel class.
        /// </summary>
        public CancelAcceptionBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the CancelAcceptionBindingModel class.
        /// </summary>
        public CancelAcceptionBindingModel(string bountyId)
        {
            // BountyId is required but is only checked in Validate.
            BountyId = bountyId;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "bountyId")]
        public string BountyId { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only null is rejected; an empty id passes.
            if (BountyId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "BountyId");
            }
        }
    }
}
