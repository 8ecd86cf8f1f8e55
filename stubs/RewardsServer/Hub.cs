// Part of the backend stand-in written for this project: the SignalR hub the app's pages
// connect to at /RewardsSignal to receive pushes.
using Microsoft.AspNetCore.SignalR;

namespace RewardsServer
{
    /// <summary>
    /// Pages join groups (a user id, a bounty id, a trade id or the employee group) and the routes
    /// push events to those groups through <see cref="Store.Push"/>.
    /// </summary>
    public class RewardsHub : Hub
    {
        private readonly Store store;

        public RewardsHub(Store store)
        {
            this.store = store;
        }

        /// <summary>
        /// Adds this connection to each named group it may join, and prints "JOIN group" once it
        /// has joined; a group that is refused is not joined.
        /// </summary>
        public async Task RegisterGroups(List<string> groups)
        {
            foreach (var group in groups ?? new List<string>())
            {
                if (await MayJoin(group))
                {
                    await Groups.AddToGroupAsync(Context.ConnectionId, group);
                    Console.WriteLine($"JOIN {group}");
                }
            }
        }

        /// <summary>
        /// As the REST routes decide by the connection's access token: a bounty's group is open to
        /// everyone, a member's only to that member, a trade's to its parties and the staff, the
        /// employee group to the staff.
        /// </summary>
        private async Task<bool> MayJoin(string group)
        {
            await store.Gate.WaitAsync();
            try
            {
                User me = null;
                try
                {
                    me = store.Caller(Context.GetHttpContext());
                }
                catch (HttpError)
                {
                }
                if (group == Store.EmployeeGroup)
                {
                    return me?.IsEmployee == true;
                }
                var id = Guid.TryParse(group, out var guid) ? guid : Guid.Empty;
                var trade = store.Trades.FirstOrDefault(t => t.Id == id);
                return store.Bounties.Any(b => b.Id == id)
                    || me != null && (me.Id == id || trade != null && (TradeRoutes.Role(trade, me) != null || me.IsEmployee));
            }
            finally
            {
                store.Gate.Release();
            }
        }
    }
}
