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
        /// <summary>
        /// Adds this connection to each named group, and prints "JOIN group" once it has joined.
        /// </summary>
        public async Task RegisterGroups(List<string> groups)
        {
            foreach (var group in groups ?? new List<string>())
            {
                await Groups.AddToGroupAsync(Context.ConnectionId, group);
                Console.WriteLine($"JOIN {group}");
            }
        }
    }
}
