namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// FeedbackList
    /// </summary>
    public partial class FeedbackListTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the FeedbackListTransferModel class.
        /// </summary>
        public FeedbackListTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the FeedbackListTransferModel class.
        /// </summary>
        public FeedbackListTransferModel(int? total = default(int?), int? currentPage = default(int?), int? pageSize = default(int?), System.Collections.Generic.IList<FeedbackTransferModel> data = default(System.Collections.Generic.IList<FeedbackTransferModel>))
        {
            // Total, CurrentPage and PageSize are all nullable, so a missing value reads as null
            // rather than zero.
            Total = total;
            CurrentPage = currentPage;
            PageSize = pageSize;
            // Data holds one page only; for example, Total 45 with PageSize 20 gives 3 pages.
            Data = data;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "total")]
        public int? Total { get; set; }

        [JsonProperty(PropertyName = "currentPage")]
        public int? CurrentPage { get; set; }

        [JsonProperty(PropertyName = "pageSize")]
        public int? PageSize { get; set; }

        [JsonProperty(PropertyName = "data")]
        public System.Collections.Generic.IList<FeedbackTransferModel> Data { get; set; }

    }
}
