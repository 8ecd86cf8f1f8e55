/*
 * Wraps one page of ReportTransferModel results with its paging numbers, read from JSON by
 * Newtonsoft.Json. It mirrors OrdersTransferModel and uses the same totalCount key, while
 * SearchTransferModel uses total instead.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace RewardsApp.Service.Models
{
    public  partial class ReportsTransferModel
    {
         public ReportsTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the ReportsTransferModel
                 /// class.
                 /// </summary>
        public ReportsTransferModel(int? totalCount = default(int?), int? currentPage = default(int?), int? pageSize = default(int?), IList<ReportTransferModel> searchResult = default(IList<ReportTransferModel>))
        {
            TotalCount = totalCount;
            CurrentPage = currentPage;
            PageSize = pageSize;
            // A null searchResult is stored as null, not as an empty list.
            SearchResult = searchResult;
            CustomInit();
        }

        partial void CustomInit();

        /// <summary>
        /// All paging values are int?, so an absent key is null rather than zero, and no range
        /// check is applied.
        /// </summary>
        [JsonProperty(PropertyName = "totalCount")]
        public int? TotalCount {get; set;}

        [JsonProperty(PropertyName = "currentPage")]
        public int? CurrentPage {get; set;}

        [JsonProperty(PropertyName = "pageSize")]
        public int? PageSize {get; set;}

        [JsonProperty(PropertyName = "searchResult")]
        public IList<ReportTransferModel> SearchResult {get; set;}

    }
}
