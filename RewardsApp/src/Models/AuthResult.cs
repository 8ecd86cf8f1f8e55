/*
 * Five authentication outcomes: none, normal, refresh succeeded or failed, and network error.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Models
{
    [Preserve(AllMembers = true)]
    public enum AuthResult
    {
        NoAuth,
        Normal,
        RefreshSucceeded,
        RefreshFailed,
        NetworkError,
    }
}
