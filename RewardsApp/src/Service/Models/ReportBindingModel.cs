using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class ReportBindingModel
    {
         public ReportBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the ReportBindingModel class.
                 /// </summary>
                 /// <param name="bountyId">Required</param>
        public ReportBindingModel(string bountyId, string content)
        {
            BountyId = bountyId;
            Content = content;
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
        [JsonProperty(PropertyName = "content")]
        public string Content {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // BountyId is checked first. When both are null, only BountyId is reported.
            if (BountyId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "BountyId");
            }
            // Content may be empty, and no maximum length is enforced here.
            if (Content == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Content");
            }
        }
    }
}
