using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class TradeChatBindingModel
    {
         public TradeChatBindingModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the TradeChatBindingModel
                 /// class.
                 /// </summary>
                 /// <param name="tradeId">Required</param>
        public TradeChatBindingModel(string tradeId, string content)
        {
            TradeId = tradeId;
            Content = content;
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
            if (TradeId == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "TradeId");
            }
            if (Content == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Content");
            }
            // This check is always true here, because a null Content has already thrown.
            if (Content != null)
            {
                // The limit counts UTF-16 chars, not bytes. For example, 1024 chars pass and 1025
                // throw.
                if (Content.Length > 1024)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MaxLength, "Content", 1024);
                }
            }
        }
    }
}
