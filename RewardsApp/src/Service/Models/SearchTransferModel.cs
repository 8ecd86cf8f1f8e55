/*
 * Wraps one page of BountyTransferModel search hits plus paging numbers, filled by Newtonsoft.Json
 * from JSON. Its count key is total, not totalCount as in the order and report page models, so the
 * two shapes are not interchangeable.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace RewardsApp.Service.Models
{
    public  partial class SearchTransferModel
    {
         public SearchTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the SearchTransferModel class.
                 /// </summary>
        public SearchTransferModel(int? total = default(int?), int? currentPage = default(int?), int? pageSize = default(int?), IList<BountyTransferModel> searchResult = default(IList<BountyTransferModel>))
        {
            Total = total;
            CurrentPage = currentPage;
            PageSize = pageSize;
            // SearchResult is stored as given and may be null.
            SearchResult = searchResult;
            CustomInit();
        }

        partial void CustomInit();

        /// <summary>
        /// Total is null, not zero, when the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "total")]
        public int? Total {get; set;}

        [JsonProperty(PropertyName = "currentPage")]
        public int? CurrentPage {get; set;}

        [JsonProperty(PropertyName = "pageSize")]
        public int? PageSize {get; set;}

        [JsonProperty(PropertyName = "searchResult")]
        public IList<BountyTransferModel> SearchResult {get; set;}

    }
}
