namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Distribution
    /// </summary>
    public partial class DistributionTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the DistributionTransferModel class.
        /// </summary>
        public DistributionTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the DistributionTransferModel class.
        /// </summary>
        public DistributionTransferModel(string name = default(string), int? value = default(int?))
        {
            // Name and Value form one labelled count; both are optional.
            Name = name;
            Value = value;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "value")]
        public int? Value { get; set; }

    }
}
