namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// Comment
    /// </summary>
    public partial class CommentTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the CommentTransferModel class.
        /// </summary>
        public CommentTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the CommentTransferModel class.
        /// </summary>
        public CommentTransferModel(System.Guid? id = default(System.Guid?), System.Guid? commenterId = default(System.Guid?), string commenterName = default(string), string content = default(string), string commentTime = default(string))
        {
            // Id and CommenterId are Guid values, while CommentTime stays a raw string.
            Id = id;
            CommenterId = commenterId;
            CommenterName = commenterName;
            Content = content;
            CommentTime = commentTime;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public System.Guid? Id { get; set; }

        [JsonProperty(PropertyName = "commenterId")]
        public System.Guid? CommenterId { get; set; }

        [JsonProperty(PropertyName = "commenterName")]
        public string CommenterName { get; set; }

        /// <summary>
        /// Content has no length check here; the 1024 limit applies only when posting through
        /// BountyPostCommentBindingModel.
        /// </summary>
        [JsonProperty(PropertyName = "content")]
        public string Content { get; set; }

        [JsonProperty(PropertyName = "commentTime")]
        public string CommentTime { get; set; }

    }
}
