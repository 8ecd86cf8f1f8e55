using System;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class RateFeedbackBindingModel
    {
         public RateFeedbackBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the RateFeedbackBindingModel
                 /// class.
                 /// </summary>
        public RateFeedbackBindingModel(System.Guid feedbackId)
        {
            FeedbackId = feedbackId;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "feedbackId")]
        public System.Guid FeedbackId {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
        }
    }
}
