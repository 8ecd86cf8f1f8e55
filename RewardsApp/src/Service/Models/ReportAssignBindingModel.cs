using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class ReportAssignBindingModel
    {
         public ReportAssignBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the ReportAssignBindingModel
                 /// class.
                 /// </summary>
                 /// <param name="reportId">Required</param>
        public ReportAssignBindingModel(string reportId, string employeeId = default(string))
        {
            ReportId = reportId;
            EmployeeId = employeeId;
            CustomInit();
        }

        partial void CustomInit();

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "reportId")]
        public string ReportId {get; set;}

        [JsonProperty(PropertyName = "employeeId")]
        public string EmployeeId {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // A null EmployeeId is allowed, so only ReportId can make this throw.
            if (ReportId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "ReportId");
            }
        }
    }
}
