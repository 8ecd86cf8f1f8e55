using System;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class ReplyFeedbackBindingModel
    {
         public ReplyFeedbackBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the ReplyFeedbackBindingModel
                 /// class.
                 /// </summary>
        public ReplyFeedbackBindingModel(System.Guid feedbackId, string content)
        {
            FeedbackId = feedbackId;
            Content = content;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "feedbackId")]
        public System.Guid FeedbackId {get; set;}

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
            // Content may be empty, and no length limit applies to it here.
            if (Content == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Content");
            }
        }
    }
}
