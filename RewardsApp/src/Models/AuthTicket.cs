using Xamarin.Forms.Internals;

namespace RewardsApp.Models
{
    /// <summary>
    /// The signed-in user's session, stored as JSON under the preference key "AuthTicket".
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AuthTicket
    {
        public string Token { get; set; }
        public string RefreshToken { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public bool? IsEmployee { get; set; }
        public string RealNameStatus { get; set; }
        public string IssuedDateUtc { get; set; }

        /// <summary>
        /// Parsed with DateTimeOffset.Parse, so it keeps the server's round-trip format.
        /// </summary>
        public string ExpiresDateUtc { get; set; }
    }
}
