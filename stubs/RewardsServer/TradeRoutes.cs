// Part of the backend stand-in written for this project: a trade's detail, its status moves
// (free and managed flows) and its private chat.
using RewardsApp.Service.Models;
using static RewardsServer.Web;

namespace RewardsServer
{
    public static class TradeRoutes
    {
        /// <summary>
        /// The moves each role may make, keyed "flow/status/role", as the app's trade page offers
        /// them.
        /// </summary>
        private static readonly Dictionary<string, string[]> Moves = new Dictionary<string, string[]>
        {
            ["free/Created/publisher"] = new[] { "FaultedPublisher" },
            ["free/Created/accepter"] = new[] { "Fullfilled", "FaultedAccepter" },
            ["free/Fullfilled/publisher"] = new[] { "Paid", "FaultedPublisher" },
            ["free/Fullfilled/accepter"] = new[] { "FaultedAccepter" },
            ["free/Paid/publisher"] = new[] { "Finished" },
            ["free/Paid/accepter"] = new[] { "Finished" },
            ["managed/Created/publisher"] = new[] { "FaultedPublisher" },
            ["managed/Created/accepter"] = new[] { "Fullfilled", "FaultedAccepter" },
            ["managed/Fullfilled/publisher"] = new[] { "PaidToPlatform", "FaultedPublisher" },
            ["managed/Fullfilled/accepter"] = new[] { "FaultedAccepter" },
            ["managed/PaidToPlatform/publisher"] = new[] { "FaultedPublisher" },
            ["managed/PaidToPlatform/accepter"] = new[] { "FaultedAccepter" },
            ["managed/PaidToPlatform/employee"] = new[] { "PaidToAccepter", "FaultedEmployee" },
            ["managed/PaidToAccepter/publisher"] = new[] { "Finished" },
            ["managed/PaidToAccepter/accepter"] = new[] { "Finished", "FaultedAccepter" },
        };

        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();

            // The parties and the staff may look at a trade.
            app.MapGet("api/trade/aggregate", (HttpContext context) =>
            {
                var me = store.Caller(context);
                var trade = store.Trades.Find(context.Query("tradeId"));
                if (Role(trade, me) == null && !me.IsEmployee)
                {
                    return Results.StatusCode(403);
                }
                var bounty = trade.Bounty;
                return Json(new TradeAggregateTransferModel(
                    new TradeTransferModel(trade.Id, trade.Status, trade.CreateTime, trade.UpdateTime),
                    new BountyInTradeTransferModel(bounty.Id, bounty.Title, bounty.Amount, bounty.Managed),
                    new PublisherInTradeTransferModel(bounty.Publisher.Id, bounty.Publisher.Name, (int)Math.Round(bounty.Publisher.Credit)),
                    new AccepterInTradeTransferModel(trade.Accepter.Id, trade.Accepter.Name, (int)Math.Round(trade.Accepter.Credit)),
                    trade.Employee == null ? null : new EmployeeInTradeTransferModel(trade.Employee.Id, trade.Employee.Name),
                    trade.Logs));
            });

            // 403 for a caller with no role in the trade, 409 for a move the table does not allow.
            app.MapPost("api/trade/status", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var body = await context.ReadJson<TradeStatusChangeBindingModel>();
                var trade = store.Trades.Find(body.TradeId);
                var bounty = trade.Bounty;
                var role = Role(trade, me) ?? throw new HttpError(403);
                if (!Moves.TryGetValue($"{(bounty.Managed ? "managed" : "free")}/{trade.Status}/{role}", out var allowed) || !allowed.Contains(body.NewStatus))
                {
                    return Results.StatusCode(409);
                }

                // Credit moves as the money does; money held by the platform goes back on a cancel.
                var from = trade.Status;
                bounty.Publisher.Credit -= body.NewStatus is "Paid" or "PaidToPlatform" ? bounty.Amount : 0;
                trade.Accepter.Credit += body.NewStatus is "Paid" or "PaidToAccepter" ? bounty.Amount : 0;
                bounty.Publisher.Credit += from == "PaidToPlatform" && body.NewStatus.StartsWith("Faulted") ? bounty.Amount : 0;

                trade.Status = body.NewStatus;
                trade.UpdateTime = Store.Now();
                trade.Logs.Add(new TradeLogTransferModel(me.Name, trade.Status, trade.UpdateTime, body.Note));
                bounty.Closed |= trade.Status == "Finished" && !bounty.TargetMany;
                store.Push(trade.Id, "TradeStatusChanged");
                new[] { bounty.Publisher, trade.Accepter }.Where(u => u != me).ToList().ForEach(u => store.Notify(u, bounty, "TradeStatusChanged"));

                var order = store.Orders.FirstOrDefault(o => o.Trade == trade);
                if (order != null && !trade.InProgress)
                {
                    order.Status = trade.Status == "Finished" ? "Finished" : "Canceled";
                    order.UpdateTime = trade.UpdateTime;
                    store.Push(Store.EmployeeGroup, "Order" + order.Status, order.ToModel());
                }
                return Results.Ok();
            });

            // Only the two parties see and write the private chat.
            app.MapGet("api/trade/chats", (HttpContext context) =>
            {
                var me = store.Caller(context);
                var trade = store.Trades.Find(context.Query("tradeId"));
                return Role(trade, me) is "publisher" or "accepter" ? Json(trade.Chats) : Results.StatusCode(403);
            });

            // 400 empty or over 1024 characters, 405 once the trade has ended.
            app.MapPost("api/trade/chat", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var body = await context.ReadJson<TradeChatBindingModel>();
                var trade = store.Trades.Find(body.TradeId);
                var code = Role(trade, me) is not ("publisher" or "accepter") ? 403
                    : string.IsNullOrWhiteSpace(body.Content) || body.Content.Length > 1024 ? 400 : !trade.InProgress ? 405 : 200;
                if (code == 200)
                {
                    var chat = new TradeChatTransferModel(me.Name, body.Content, Store.Now());
                    trade.Chats.Add(chat);
                    store.Push(trade.Id, "TradeChatPosted", chat);
                }
                return Results.StatusCode(code);
            });
        }

        /// <summary>
        /// The caller's role in the trade, tested in the app's order: publisher, accepter, employee.
        /// </summary>
        internal static string Role(Trade trade, User user)
        {
            return user == trade.Bounty.Publisher ? "publisher" : user == trade.Accepter ? "accepter" : user == trade.Employee ? "employee" : null;
        }
    }
}
