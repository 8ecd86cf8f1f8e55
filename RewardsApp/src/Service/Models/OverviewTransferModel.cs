/*
 * Pairs a count with a list of recent bounties read from JSON. Total is not tied to the list, so a
 * payload with total 10 and three items is accepted as is.
 */
using Microsoft.Rest;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

namespace RewardsApp.Service.Models
{
    public  partial class OverviewTransferModel
    {
         public OverviewTransferModel()
        {
            CustomInit();
        }
            
                 /// <summary>
                 /// Initializes a new instance of the OverviewTransferModel class.
                 /// </summary>
        public OverviewTransferModel(int? total = default(int?), IList<BountyTransferModel> mostRecentBounties = default(IList<BountyTransferModel>))
        {
            Total = total;
            // A missing or null key leaves MostRecentBounties null, not empty.
            MostRecentBounties = mostRecentBounties;
            CustomInit();
        }

        partial void CustomInit();

        [JsonProperty(PropertyName = "total")]
        public int? Total {get; set;}

        [JsonProperty(PropertyName = "mostRecentBounties")]
        public IList<BountyTransferModel> MostRecentBounties {get; set;}

    }
}
