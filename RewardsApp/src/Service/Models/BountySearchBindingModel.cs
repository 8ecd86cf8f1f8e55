/*
 * Gathers the filters and paging values for a bounty search into one JSON-mapped object. Every
 * field is optional and nullable, and unlike the binding models in this namespace that have a
 * Validate method, this class checks nothing, so empty or out-of-range values pass through
 * unchanged.
 */
namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// BountySearchBindingModel
    /// </summary>
    public partial class BountySearchBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the BountySearchBindingModel class.
        /// </summary>
        public BountySearchBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the BountySearchBindingModel class.
        /// </summary>
        public BountySearchBindingModel(string query = default(string), string bountyType = default(string), System.Collections.Generic.IList<string> location = default(System.Collections.Generic.IList<string>), string sortBy = default(string), string tradeType = default(string), int? page = default(int?), int? pageSize = default(int?))
        {
            Query = query;
            BountyType = bountyType;
            // Location keeps the caller's list reference, so changing that list after construction
            // changes what this object serializes.
            Location = location;
            SortBy = sortBy;
            TradeType = tradeType;
            // Page and PageSize accept any int, including zero or negatives; for example Page = -1
            // is stored as -1, since no range is enforced here.
            Page = page;
            PageSize = pageSize;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "query")]
        public string Query { get; set; }

        [JsonProperty(PropertyName = "bountyType")]
        public string BountyType { get; set; }

        /// <summary>
        /// A null Location and an empty list are different values, and nothing here fills in a
        /// default or treats them alike.
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public System.Collections.Generic.IList<string> Location { get; set; }

        [JsonProperty(PropertyName = "sortBy")]
        public string SortBy { get; set; }

        [JsonProperty(PropertyName = "tradeType")]
        public string TradeType { get; set; }

        [JsonProperty(PropertyName = "page")]
        public int? Page { get; set; }

        [JsonProperty(PropertyName = "pageSize")]
        public int? PageSize { get; set; }

    }
}
