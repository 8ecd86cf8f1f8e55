using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class TradeCreateBindingModel
    {
         public TradeCreateBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the TradeCreateBindingModel
                 /// class.
                 /// </summary>
                 /// <param name="bountyId">Required</param>
                 /// <param name="accepterId">Required</param>
        public TradeCreateBindingModel(string bountyId, string accepterId)
        {
            BountyId = bountyId;
            AccepterId = accepterId;
            CustomInit();
        }

        partial void CustomInit();

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "bountyId")]
        public string BountyId {get; set;}

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "accepterId")]
        public string AccepterId {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // BountyId is checked first, so it is reported when both are null.
            if (BountyId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "BountyId");
            }
            if (AccepterId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "AccepterId");
            }
        }
    }
}
