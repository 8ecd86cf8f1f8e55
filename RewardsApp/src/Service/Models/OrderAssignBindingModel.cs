using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class OrderAssignBindingModel
    {
         public OrderAssignBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the OrderAssignBindingModel
                 /// class.
                 /// </summary>
                 /// <param name="orderId">Required</param>
        public OrderAssignBindingModel(string orderId, string employeeId = default(string))
        {
            OrderId = orderId;
            EmployeeId = employeeId;
            CustomInit();
        }

        partial void CustomInit();

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "orderId")]
        public string OrderId {get; set;}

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
            // OrderId must be non-null; an empty string passes this check.
            if (OrderId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "OrderId");
            }
        }
    }
}
