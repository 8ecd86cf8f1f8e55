using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class TradeStatusChangeBindingModel
    {
         public TradeStatusChangeBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the
                 /// TradeStatusChangeBindingModel class.
                 /// </summary>
                 /// <param name="tradeId">Required</param>
                 /// <param name="newStatus">Required</param>
        public TradeStatusChangeBindingModel(string tradeId, string newStatus, string note = default(string))
        {
            TradeId = tradeId;
            NewStatus = newStatus;
            Note = note;
            CustomInit();
        }

        partial void CustomInit();

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "tradeId")]
        public string TradeId {get; set;}

        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown when a required property is null
        /// </exception>
        [JsonProperty(PropertyName = "newStatus")]
        public string NewStatus {get; set;}

        [JsonProperty(PropertyName = "note")]
        public string Note {get; set;}

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            if (TradeId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "TradeId");
            }
            // NewStatus is checked only for null; this class does not check it against a set of
            // allowed values.
            if (NewStatus == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "NewStatus");
            }
        }
    }
}
