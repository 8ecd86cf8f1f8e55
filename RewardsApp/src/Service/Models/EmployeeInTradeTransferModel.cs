namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// EmployeeInTrade
    /// </summary>
    public partial class EmployeeInTradeTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the EmployeeInTradeTransferModel class.
        /// </summary>
        public EmployeeInTradeTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the EmployeeInTradeTransferModel class.
        /// </summary>
        public EmployeeInTradeTransferModel(System.Guid? employeeId = default(System.Guid?), string employeeName = default(string))
        {
            // Both fields are optional and this model has no Validate method.
            EmployeeId = employeeId;
            EmployeeName = employeeName;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "employeeId")]
        public System.Guid? EmployeeId { get; set; }

        [JsonProperty(PropertyName = "employeeName")]
        public string EmployeeName { get; set; }

    }
}
