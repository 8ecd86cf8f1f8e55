namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// BountyAcceptionBindingModel
    /// </summary>
    public partial class BountyAcceptionBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the BountyAcceptionBindingModel class.
        /// </summary>
        public BountyAcceptionBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the BountyAcceptionBindingModel class.
        /// </summary>
        public BountyAcceptionBindingModel(string bountyId)
        {
            // BountyId is a string here, although bounty ids in the transfer models are Guid
            // values; the text form is sent as given.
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
            // Only null is rejected; an empty or malformed id passes and is sent to the service.
            if (BountyId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "BountyId");
            }
        }
    }
}
