/*
 * Carries one trade chat message as read from JSON: the sender name, the text and the time, all as
 * strings. TradeChatBindingModel.Validate caps Content at 1024 characters, but this model applies
 * no length check to ChatContent.
 */
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class TradeChatTransferModel
    {
         public TradeChatTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the TradeChatTransferModel
                 /// class.
                 /// </summary>
        public TradeChatTransferModel(string chatterName = default(string), string chatContent = default(string), string chatTime = default(string))
        {
            ChatterName = chatterName;
            ChatContent = chatContent;
            // ChatTime stays a string, so no date parsing is done here.
            ChatTime = chatTime;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "chatterName")]
        public string ChatterName {get; set;}

        [JsonProperty(PropertyName = "chatContent")]
        public string ChatContent {get; set;}

        [JsonProperty(PropertyName = "chatTime")]
        public string ChatTime {get; set;}

    }
}
