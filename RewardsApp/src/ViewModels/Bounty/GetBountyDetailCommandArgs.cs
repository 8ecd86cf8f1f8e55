/*
 * Plain argument object that carries a bounty identifier and a flag for showing audit buttons.
 */
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Bounty
{
    [Preserve(AllMembers = true)]
    public class GetBountyDetailCommandArgs
    {
        public string BountyId { get; set; }
        public bool ShowAuditButtons { get; set; }
    }
}
