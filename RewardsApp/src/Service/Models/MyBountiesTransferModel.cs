namespace RewardsApp.Service.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// MyBounties
    /// </summary>
    public partial class MyBountiesTransferModel
    {
        /// <summary>
        /// Initializes a new instance of the MyBountiesTransferModel class.
        /// </summary>
        public MyBountiesTransferModel()
        {
          CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the MyBountiesTransferModel class.
        /// </summary>
        public MyBountiesTransferModel(System.Collections.Generic.IList<PublishedBountyTransferModel> publishedBounties = default(System.Collections.Generic.IList<PublishedBountyTransferModel>), System.Collections.Generic.IList<AcceptedBountyTransferModel> acceptedBounties = default(System.Collections.Generic.IList<AcceptedBountyTransferModel>))
        {
            // Either list may be null when the response omits it, so callers must check before
            // iterating.
            PublishedBounties = publishedBounties;
            AcceptedBounties = acceptedBounties;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "publishedBounties")]
        public System.Collections.Generic.IList<PublishedBountyTransferModel> PublishedBounties { get; set; }

        /// <summary>
        /// AcceptedBounties uses AcceptedBountyTransferModel, which carries its own Status and
        /// AcceptTime.
        /// </summary>
        [JsonProperty(PropertyName = "acceptedBounties")]
        public System.Collections.Generic.IList<AcceptedBountyTransferModel> AcceptedBounties { get; set; }

    }
}
