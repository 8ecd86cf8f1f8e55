using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class RegisterCodeBindingModel
    {
         public RegisterCodeBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the RegisterCodeBindingModel
                 /// class.
                 /// </summary>
                 /// <param name="account">Required</param>
        public RegisterCodeBindingModel(string account)
        {
            Account = account;
            CustomInit();
        }

        partial void CustomInit();

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "account")]
        public string Account {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only null is rejected here; the format of Account is not checked.
            if (Account == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Account");
            }
        }
    }
}
