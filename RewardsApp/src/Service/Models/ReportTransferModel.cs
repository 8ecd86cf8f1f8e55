/*
 * Holds one report as read from JSON: the reporter, the bounty it concerns, its content and
 * status, two timestamps and an employee name. Newtonsoft.Json matches each camelCase key to a
 * property. ReportsTransferModel carries a page of these in SearchResult.
 */
using System;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace RewardsApp.Service.Models
{
    public  partial class ReportTransferModel
    {
         /// <summary>
         /// This is the deserialization path, so properties stay null until their JSON keys are
         /// read.
         /// </summary>
         public ReportTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the ReportTransferModel
                 /// class.
                 /// </summary>
        public ReportTransferModel(Guid? id = default(Guid?), Guid? reporterId = default(Guid?), string reporterName = default(string), Guid? reportedBountyId = default(Guid?), string reportedBountyTitle = default(string), string content = default(string), string createTime = default(string), string updateTime = default(string), string status = default(string), string employeeName = default(string))
        {
            // The assignments copy the arguments, so a caller can set any subset by name. For
            // example, new ReportTransferModel(status: "open") leaves the other nine properties
            // null.
            Id = id;
            ReporterId = reporterId;
            ReporterName = reporterName;
            // ReportedBountyId and ReportedBountyTitle come from the same payload, and nothing
            // here keeps them consistent with each other.
            ReportedBountyId = reportedBountyId;
            ReportedBountyTitle = reportedBountyTitle;
            Content = content;
            CreateTime = createTime;
            UpdateTime = updateTime;
            Status = status;
            EmployeeName = employeeName;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public Guid? Id {get; set;}

        [JsonProperty(PropertyName = "reporterId")]
        public Guid? ReporterId {get; set;}

        [JsonProperty(PropertyName = "reporterName")]
        public string ReporterName {get; set;}

        [JsonProperty(PropertyName = "reportedBountyId")]
        public Guid? ReportedBountyId {get; set;}

        [JsonProperty(PropertyName = "reportedBountyTitle")]
        public string ReportedBountyTitle {get; set;}

        [JsonProperty(PropertyName = "content")]
        public string Content {get; set;}

        /// <summary>
        /// Both timestamps are strings, so sorting reports by time requires parsing them first.
        /// </summary>
        [JsonProperty(PropertyName = "createTime")]
        public string CreateTime {get; set;}

        [JsonProperty(PropertyName = "updateTime")]
        public string UpdateTime {get; set;}

        [JsonProperty(PropertyName = "status")]
        public string Status {get; set;}

        [JsonProperty(PropertyName = "employeeName")]
        public string EmployeeName {get; set;}

    }
}
