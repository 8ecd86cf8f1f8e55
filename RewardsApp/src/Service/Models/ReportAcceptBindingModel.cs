using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class ReportAcceptBindingModel
    {
         public ReportAcceptBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the ReportAcceptBindingModel
                 /// class.
                 /// </summary>
                 /// <param name="reportId">Required</param>
        public ReportAcceptBindingModel(string reportId)
        {
            ReportId = reportId;
            CustomInit();
        }

        partial void CustomInit();

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "reportId")]
        public string ReportId {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only null is rejected. An empty string or a malformed id passes.
            if (ReportId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "ReportId");
            }
        }
    }
}
