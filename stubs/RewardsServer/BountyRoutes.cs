// Part of the backend stand-in written for this project: publishing, search, detail, audit,
// takers, trade start, comments and reports of bounties.
using RewardsApp.Service.Models;
using static RewardsServer.Web;

namespace RewardsServer
{
    /// <summary>
    /// Registers the bounty, trade, comment and report endpoints on the web application against the
    /// shared Store, and lists the eight category keys a published bounty must use. Several
    /// handlers pick one status code from a chain of conditional checks. Only on 200 do they change
    /// the store, notify the user concerned and push an event to the bounty's group or the employee
    /// group. Search keeps open bounties that pass Matches, sorts them by the requested key with
    /// the newest first as the tiebreak, then pages the result. Creating a trade on a managed
    /// bounty also adds an order for employees.
    /// </summary>
    public static class BountyRoutes
    {
        public static readonly string[] Categories = { "lostings", "companion", "findPeople", "convenience", "homeService", "express", "tasks", "transport" };

        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();

            // Multipart form of PublishViewModel: 403 without a valid token, 400 for bad fields,
            // 201, or 207 when some pictures were not JPEG and were left out.
            app.MapPut("api/bounty", async (HttpContext context) =>
            {
                User me;
                try
                {
                    me = store.Caller(context);
                }
                catch (HttpError)
                {
                    return Results.StatusCode(403);
                }
                var form = await context.ReadForm();
                var amount = Number(form["Amount"]);
                var times = form["TimeRange"].Select(t => DateTimeOffset.TryParse(t, out var time) ? time : (DateTimeOffset?)null).ToList();
                if (string.IsNullOrWhiteSpace(form["Title"]) || string.IsNullOrWhiteSpace(form["Description"]) || !Categories.Contains(form["Category"].ToString())
                    || !(amount >= 1) || times.Count != 2 || times.Contains(null) || times[1] <= times[0] || times[1] <= DateTimeOffset.UtcNow)
                {
                    return Results.StatusCode(400);
                }
                var files = form.Files.Where(f => f.Name == "Images").Select(AccountRoutes.ReadFile).ToList();
                var bounty = new Bounty
                {
                    Publisher = me,
                    Title = form["Title"],
                    Amount = amount.Value,
                    Category = form["Category"],
                    Location = form["Location"].Where(l => !string.IsNullOrWhiteSpace(l)).ToList(),
                    Description = form["Description"],
                    Managed = bool.TryParse(form["Managed"], out var managed) && managed,
                    TargetMany = bool.TryParse(form["TargetMany"], out var targetMany) && targetMany,
                    Start = times[0].Value,
                    Expire = times[1].Value,
                    Images = files.Where(Store.IsJpeg).ToList(),
                };
                store.Bounties.Add(bounty);
                store.Push(Store.EmployeeGroup, "BountyCreated", bounty.ToModel());
                return Results.StatusCode(bounty.Images.Count == files.Count ? 201 : 207);
            });

            app.MapPost("api/search/bounties", async (HttpContext context) =>
            {
                var body = await context.ReadJson<BountySearchBindingModel>();
                var hits = store.Bounties.Where(b => b.IsOpen && Matches(b, body)).ToList();
                var sorted = body.SortBy switch
                {
                    "bountyAmount" => hits.OrderByDescending(b => b.Amount),
                    "endTime" => hits.OrderBy(b => b.Expire),
                    "popular" => hits.OrderByDescending(b => b.Acceptions.Count + b.Comments.Count),
                    "targetMany" => hits.OrderByDescending(b => b.TargetMany),
                    _ => hits.OrderByDescending(b => b.CreateTime),
                };
                int? page = body.Page, size = body.PageSize;
                var result = sorted.ThenByDescending(b => b.CreateTime).Page(ref page, ref size).Select(b => b.ToModel()).ToList();
                return Json(new SearchTransferModel(hits.Count, page, size, result));
            });

            app.MapGet("api/account/bounties", (HttpContext context) =>
            {
                var me = store.Caller(context);
                var published = store.Bounties.Where(b => b.Publisher == me).OrderByDescending(b => b.CreateTime)
                    .Select(b => new PublishedBountyTransferModel(b.Id, b.Amount, b.Title, b.Status, b.CreateTime, b.AuditPass)).ToList();
                var accepted = store.Bounties.SelectMany(b => b.Acceptions.Where(a => a.Taker == me).Select(a => (b, a))).OrderByDescending(x => x.a.CreateTime)
                    .Select(x => new AcceptedBountyTransferModel(x.b.Id, x.b.Amount, x.b.Title, x.b.Status, x.a.CreateTime)).ToList();
                return Json(new MyBountiesTransferModel(published, accepted));
            });

            app.MapGet("api/bounty/aggregate", (HttpContext context) =>
            {
                store.Caller(context);
                var bounty = store.Bounties.Find(context.Query("bountyId"));
                var publisher = new BountyPublisherTransferModel(bounty.Publisher.Id, bounty.Publisher.Name, bounty.CreateTime, (int)Math.Round(bounty.Publisher.Credit));
                var accepters = bounty.Acceptions.Select(a => new BountyAccepterTransferModel(a.Taker.Id, a.Taker.Name, (int)Math.Round(a.Taker.Credit), a.CreateTime,
                    a.UpdateTime, a.Status, a.Trade == null ? null : new AccepterTradeTransferModel(a.Trade.Id, a.Trade.Status))).ToList();
                return Json(new BountyAggregateTransferModel(bounty.ToModel(), publisher, accepters));
            });

            app.MapGet("api/bounty/images", (HttpContext context) =>
            {
                store.Caller(context);
                var bounty = store.Bounties.Find(context.Query("bountyId"));
                return Json(bounty.Images.Select((image, index) => new BountyImageTransferModel(bounty.Id + "-" + index, Store.DataUri(image))).ToList());
            });

            // Employees only; 409 once audited.
            app.MapPost("api/bounty/audit", async (HttpContext context) =>
            {
                store.Employee(context);
                var body = await context.ReadJson<BountyAuditBindingModel>();
                var bounty = store.Bounties.Find(body.BountyId);
                if (bounty.AuditPass != null)
                {
                    return Results.StatusCode(409);
                }
                bounty.AuditPass = body.Pass;
                store.Notify(bounty.Publisher, bounty, body.Pass ? "BountyAuditPass" : "BountyAuditFail");
                return Results.Ok();
            });

            // 403 own bounty or staff; 406 not open now; 409 taken before;
            // 423 a single-taker bounty that already has its taker.
            app.MapPost("api/bounty/accept", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var bounty = store.Bounties.Find((await context.ReadJson<BountyAcceptionBindingModel>()).BountyId);
                var now = DateTimeOffset.UtcNow;
                var code = bounty.Publisher == me || me.IsEmployee ? 403
                    : bounty.AuditPass != true || bounty.Closed || now < bounty.Start || now >= bounty.Expire ? 406
                    : bounty.Acceptions.Any(a => a.Taker == me) ? 409
                    : !bounty.TargetMany && (bounty.Status == "accepted" || bounty.Status == "trading") ? 423
                    : 200;
                if (code == 200)
                {
                    bounty.Acceptions.Add(new Acception { Taker = me });
                    store.Notify(bounty.Publisher, bounty, "BountyAccepted");
                    store.Push(bounty.Id, "BountyAccepted");
                }
                return Results.StatusCode(code);
            });

            // The taker withdraws: 403 not a taker, 405 not a current taker or bounty closed, 412 trading.
            app.MapPost("api/bounty/cancelacception", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var bounty = store.Bounties.Find((await context.ReadJson<CancelAcceptionBindingModel>()).BountyId);
                var acception = bounty.Acceptions.FirstOrDefault(a => a.Taker == me) ?? throw new HttpError(403);
                var code = acception.Status != "Normal" || bounty.Closed ? 405 : acception.Trade != null ? 412 : 200;
                if (code == 200)
                {
                    acception.Status = "Cancelled";
                    acception.UpdateTime = Store.Now();
                    store.Notify(bounty.Publisher, bounty, "BountyAcceptionCanceled");
                    store.Push(bounty.Id, "BountyAcceptionCanceled");
                }
                return Results.StatusCode(code);
            });

            // The publisher turns a taker down: 403 not the publisher, 405 closed, 409 turned down
            // before, 410 withdrawn, 412 trading.
            app.MapPost("api/bounty/rejectacception", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var body = await context.ReadJson<RejectAcceptionBindingModel>();
                var bounty = store.Bounties.Find(body.BountyId);
                var acception = bounty.Acceptions.FirstOrDefault(a => a.Taker.Id.ToString() == body.AccepterId?.ToLowerInvariant());
                var code = bounty.Publisher != me ? 403 : acception == null ? 404 : bounty.Closed ? 405
                    : acception.Status == "Rejected" ? 409 : acception.Status == "Cancelled" ? 410 : acception.Trade != null ? 412 : 200;
                if (code == 200)
                {
                    acception.Status = "Rejected";
                    acception.UpdateTime = Store.Now();
                    store.Notify(acception.Taker, bounty, "BountyAcceptionRejected");
                    store.Push(bounty.Id, "BountyAcceptionRejected");
                }
                return Results.StatusCode(code);
            });

            // The publisher opens a trade with one taker: 403 not the publisher, 405 bounty not
            // audited or closed, 409 a trade with this taker exists, 412 taker gone.
            app.MapPost("api/trade/create", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var body = await context.ReadJson<TradeCreateBindingModel>();
                var bounty = store.Bounties.Find(body.BountyId);
                var acception = bounty.Acceptions.FirstOrDefault(a => a.Taker.Id.ToString() == body.AccepterId?.ToLowerInvariant());
                var code = bounty.Publisher != me ? 403 : bounty.AuditPass != true || bounty.Closed ? 405
                    : acception?.Trade != null ? 409 : acception?.Status != "Normal" ? 412 : 200;
                if (code != 200)
                {
                    return Results.StatusCode(code);
                }
                var trade = new Trade { Bounty = bounty, Accepter = acception.Taker, Status = "Created" };
                trade.Logs.Add(new TradeLogTransferModel(me.Name, "Created", trade.CreateTime));
                acception.Trade = trade;
                store.Trades.Add(trade);
                store.Notify(trade.Accepter, bounty, "TradeStarted");
                store.Push(bounty.Id, "TradeStarted");
                if (bounty.Managed)
                {
                    var order = new Order { Trade = trade };
                    store.Orders.Add(order);
                    store.Push(Store.EmployeeGroup, "OrderCreated", order.ToModel());
                }
                return Results.Ok();
            });

            app.MapGet("api/bounty/comments", (HttpContext context) =>
            {
                store.Caller(context);
                return Json(store.Bounties.Find(context.Query("bountyId")).Comments);
            });

            // 400 empty or over 1024 characters, 403 not yet public, 423 closed.
            app.MapPost("api/bounty/comment", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var body = await context.ReadJson<BountyPostCommentBindingModel>();
                var bounty = store.Bounties.Find(body.BountyId);
                var code = string.IsNullOrWhiteSpace(body.Comment) || body.Comment.Length > 1024 ? 400
                    : bounty.AuditPass != true ? 403 : bounty.Status == "completed" ? 423 : 200;
                if (code == 200)
                {
                    var comment = new CommentTransferModel(Guid.NewGuid(), me.Id, me.Name, body.Comment, Store.Now());
                    bounty.Comments.Add(comment);
                    store.Push(bounty.Id, "CommentPosted", comment);
                }
                return Results.StatusCode(code);
            });

            // 400 empty or over 512 characters, 405 own bounty, 409 reported before.
            app.MapPost("api/report/create", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var body = await context.ReadJson<ReportBindingModel>();
                var bounty = store.Bounties.Find(body.BountyId);
                var code = string.IsNullOrWhiteSpace(body.Content) || body.Content.Length > 512 ? 400
                    : bounty.Publisher == me ? 405 : store.Reports.Any(r => r.Bounty == bounty && r.Reporter == me) ? 409 : 200;
                if (code == 200)
                {
                    var report = new Report { Reporter = me, Bounty = bounty, Content = body.Content };
                    store.Reports.Add(report);
                    store.Push(bounty.Id, "ReportCreated", report.ToModel());
                    store.Push(Store.EmployeeGroup, "ReportCreated", report.ToModel());
                }
                return Results.StatusCode(code);
            });
        }

        /// <summary>
        /// The search filters: text in title or description, category, area prefix and trade type.
        /// </summary>
        private static bool Matches(Bounty bounty, BountySearchBindingModel search)
        {
            var area = search.Location?.Where(l => !string.IsNullOrEmpty(l)).ToList() ?? new List<string>();
            return (string.IsNullOrWhiteSpace(search.Query)
                    || bounty.Title.Contains(search.Query.Trim(), StringComparison.OrdinalIgnoreCase)
                    || bounty.Description.Contains(search.Query.Trim(), StringComparison.OrdinalIgnoreCase))
                && (string.IsNullOrEmpty(search.BountyType) || search.BountyType == "all" || bounty.Category == search.BountyType)
                && (area.Count == 0 || area[0] == "中国" || area.Select((place, i) => i < bounty.Location.Count && bounty.Location[i] == place).All(x => x))
                && (search.TradeType != "freeTrade" || !bounty.Managed)
                && (search.TradeType != "managedTrade" || bounty.Managed);
        }
    }
}
