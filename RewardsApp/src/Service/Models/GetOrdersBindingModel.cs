namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// GetOrdersBindingModel
    /// </summary>
    public partial class GetOrdersBindingModel
    {
        /// <summary>
        /// Initializes a new instance of the GetOrdersBindingModel class.
        /// </summary>
        public GetOrdersBindingModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the GetOrdersBindingModel class.
        /// </summary>
        public GetOrdersBindingModel(System.Collections.Generic.IList<string> statuses = default(System.Collections.Generic.IList<string>), string employeeId = default(string), int? page = default(int?), int? size = default(int?))
        {
            // Statuses may be null or empty; no allowed values are checked here.
            Statuses = statuses;
            EmployeeId = employeeId;
            // This model pages with Page and Size, while GetReportsBindingModel uses CurrentPage
            // and PageSize.
            Page = page;
            Size = size;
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

        [JsonProperty(PropertyName = "page")]
        public int? Page { get; set; }

        /// <summary>
        /// Size serialises as "size", not "pageSize"; renaming it would change the request.
        /// </summary>
        [JsonProperty(PropertyName = "size")]
        public int? Size { get; set; }

    }
}
