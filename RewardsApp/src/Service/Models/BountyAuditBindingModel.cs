namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// BountyAuditBindingModel
    /// </summary>
    public partial class BountyAuditBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the BountyAuditBindingModel class.
        /// </summary>
        public BountyAuditBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the BountyAuditBindingModel class.
        /// </summary>
        public BountyAuditBindingModel(bool pass, string bountyId)
        {
            // Pass is a plain bool, so it always serialises, as false when not set.
            Pass = pass;
            BountyId = bountyId;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "pass")]
        public bool Pass { get; set; }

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
            // Only BountyId is checked; Pass is a value type and cannot be null.
            if (BountyId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "BountyId");
            }
        }
    }
}
