namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// GetReportsBindingModel
    /// </summary>
    public partial class GetReportsBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the GetReportsBindingModel class.
        /// </summary>
        public GetReportsBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the GetReportsBindingModel class.
        /// </summary>
        public GetReportsBindingModel(System.Collections.Generic.IList<string> statuses = default(System.Collections.Generic.IList<string>), string employeeId = default(string), int? currentPage = default(int?), int? pageSize = default(int?))
        {
            // The fields match GetOrdersBindingModel, but the paging field names differ.
            Statuses = statuses;
            EmployeeId = employeeId;
            CurrentPage = currentPage;
            PageSize = pageSize;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "statuses")]
        public System.Collections.Generic.IList<string> Statuses { get; set; }

        [JsonProperty(PropertyName = "employeeId")]
        public string EmployeeId { get; set; }

        /// <summary>
        /// CurrentPage and PageSize have no range check, so zero or negative values are sent as
        /// given.
        /// </summary>
        [JsonProperty(PropertyName = "currentPage")]
        public int? CurrentPage { get; set; }

        [JsonProperty(PropertyName = "pageSize")]
        public int? PageSize { get; set; }

    }
}
