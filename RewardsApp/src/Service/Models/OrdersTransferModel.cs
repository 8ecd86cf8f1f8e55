/*
 * Wraps one page of order results: three paging numbers plus a list of OrderTransferModel items,
 * all read from JSON by Newtonsoft.Json. Nothing here checks that the list length matches PageSize
 * or that CurrentPage fits within TotalCount.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace RewardsApp.Service.Models
{
    public  partial class OrdersTransferModel
    {
         public OrdersTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the OrdersTransferModel class.
                 /// </summary>
        public OrdersTransferModel(int? totalCount = default(int?), int? currentPage = default(int?), int? pageSize = default(int?), IList<OrderTransferModel> searchResult = default(IList<OrderTransferModel>))
        {
            // Values are stored exactly as given. A null searchResult stays null rather than
            // becoming an empty list, so callers must test it before iterating.
            TotalCount = totalCount;
            CurrentPage = currentPage;
            PageSize = pageSize;
            SearchResult = searchResult;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "totalCount")]
        public int? TotalCount {get; set;}

        [JsonProperty(PropertyName = "currentPage")]
        public int? CurrentPage {get; set;}

        [JsonProperty(PropertyName = "pageSize")]
        public int? PageSize {get; set;}

        [JsonProperty(PropertyName = "searchResult")]
        public IList<OrderTransferModel> SearchResult {get; set;}

    }
}
