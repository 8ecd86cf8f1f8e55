namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// BountyImage
    /// </summary>
    public partial class BountyImageTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the BountyImageTransferModel class.
        /// </summary>
        public BountyImageTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the BountyImageTransferModel class.
        /// </summary>
        public BountyImageTransferModel(string name = default(string), string content = default(string))
        {
            // Content is a plain string; no size limit is checked here.
            Name = name;
            Content = content;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "content")]
        public string Content { get; set; }

    }
}
