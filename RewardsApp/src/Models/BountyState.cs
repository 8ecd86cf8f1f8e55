using Xamarin.Forms.Internals;

namespace RewardsApp.Models
{
    /// <summary>
    /// Where a bounty stands in its run, from its status and its start and end moments.
    /// </summary>
    [Preserve(AllMembers = true)]
    public enum BountyExecuteState
    {
        BountyUnStarted,
        BountyStarted,
        BountyAccepted,
        BountyCompleted,
        BountyExpired
    }

    /// <summary>
    /// Where a bounty stands in its review.
    /// </summary>
    [Preserve(AllMembers = true)]
    public enum BountyAuditState
    {
        AuditUnAuthorized,
        AuditAuthorized,
        AuditPassed,
        AuditRejected
    }
}
