/*
 * Represents one feedback entry as JSON, with its user name, title, description, rating, response
 * and responder, and creation and update times; FeedbackListTransferModel carries a page of these
 * in its data list. Unlike FeedbackCreateBindingModel, it has no Validate method, so the length
 * limits checked there do not apply to values held here.
 */
namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// Feedback
    /// </summary>
    public partial class FeedbackTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the FeedbackTransferModel class.
        /// </summary>
        public FeedbackTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the FeedbackTransferModel class.
        /// </summary>
        public FeedbackTransferModel(System.Guid? id = default(System.Guid?), string userName = default(string), string title = default(string), string description = default(string), int? ratings = default(int?), string responser = default(string), string response = default(string), string createTime = default(string), string updateTime = default(string))
        {
            Id = id;
            UserName = userName;
            Title = title;
            Description = description;
            // Ratings is an int? with no range check, so any integer is kept, or null when absent.
            Ratings = ratings;
            Responser = responser;
            Response = response;
            CreateTime = createTime;
            UpdateTime = updateTime;
            // CustomInit runs after every assignment, so defaults it sets would replace the
            // arguments above.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public System.Guid? Id { get; set; }

        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "ratings")]
        public int? Ratings { get; set; }

        [JsonProperty(PropertyName = "responser")]
        public string Responser { get; set; }

        [JsonProperty(PropertyName = "response")]
        public string Response { get; set; }

        /// <summary>
        /// Both times are stored as unparsed strings, so sorting or comparing them needs parsing by
        /// the reader.
        /// </summary>
        [JsonProperty(PropertyName = "createTime")]
        public string CreateTime { get; set; }

        [JsonProperty(PropertyName = "updateTime")]
        public string UpdateTime { get; set; }

    }
}
