// Part of the backend stand-in written for this project: the employee console (bounty audit
// queue, orders of managed trades, reports, real-name requests); employees only.
using RewardsApp.Service.Models;
using static RewardsServer.Web;

namespace RewardsServer
{
    public static class EmployeeRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();

            app.MapGet("api/bounty/unaudited", (HttpContext context) =>
            {
                store.Employee(context);
                var waiting = store.Bounties.Where(b => b.AuditPass == null).OrderByDescending(b => b.CreateTime).ToList();
                int? page = int.TryParse(context.Query("page"), out var p) ? p : null, size = int.TryParse(context.Query("size"), out var s) ? s : null;
                var result = waiting.Page(ref page, ref size).Select(b => b.ToModel()).ToList();
                return Json(new SearchTransferModel(waiting.Count, page, size, result));
            });

            app.MapPost("api/order/list", async (HttpContext context) =>
            {
                store.Employee(context);
                var body = await context.ReadJson<GetOrdersBindingModel>();
                var orders = store.Orders.Where(o => (body.Statuses == null || body.Statuses.Contains(o.Status))
                                                  && (body.EmployeeId == null || o.Employee?.Id.ToString() == body.EmployeeId.ToLowerInvariant()))
                    .OrderByDescending(o => o.CreateTime).ToList();
                int? page = body.Page, size = body.Size;
                var result = orders.Page(ref page, ref size).Select(o => o.ToModel()).ToList();
                return Json(new OrdersTransferModel(orders.Count, page, size, result));
            });

            // The named employee (the caller when none is named) takes a new order and becomes
            // the trade's employee; 403 once the order is taken or closed.
            app.MapPost("api/order/assign", async (HttpContext context) =>
            {
                var me = store.Employee(context);
                var body = await context.ReadJson<OrderAssignBindingModel>();
                var order = store.Orders.Find(body.OrderId);
                var employee = body.EmployeeId == null ? me : store.Users.Find(body.EmployeeId);
                if (order.Status != "Created" || !employee.IsEmployee)
                {
                    return Results.StatusCode(403);
                }
                order.Employee = order.Trade.Employee = employee;
                order.Status = "EmployeeAssigned";
                order.UpdateTime = Store.Now();
                store.Push(Store.EmployeeGroup, "OrderAssigned", order.ToModel());
                return Results.Ok();
            });

            app.MapPost("api/report/list", async (HttpContext context) =>
            {
                store.Employee(context);
                var body = await context.ReadJson<GetReportsBindingModel>();
                var reports = store.Reports.Where(r => (body.Statuses == null || body.Statuses.Contains(r.Status))
                                                    && (body.EmployeeId == null || r.Employee?.Id.ToString() == body.EmployeeId.ToLowerInvariant()))
                    .OrderByDescending(r => r.CreateTime).ToList();
                int? page = body.CurrentPage, size = body.PageSize;
                var result = reports.Page(ref page, ref size).Select(r => r.ToModel()).ToList();
                return Json(new ReportsTransferModel(reports.Count, page, size, result));
            });

            // 409 once another employee has taken the report.
            app.MapPost("api/report/assign", async (HttpContext context) =>
            {
                var me = store.Employee(context);
                var body = await context.ReadJson<ReportAssignBindingModel>();
                var report = store.Reports.Find(body.ReportId);
                var employee = body.EmployeeId == null ? me : store.Users.Find(body.EmployeeId);
                if (!employee.IsEmployee)
                {
                    return Results.StatusCode(403);
                }
                if (report.Status != "Created")
                {
                    return Results.StatusCode(409);
                }
                report.Employee = employee;
                report.Status = "EmployeeAssigned";
                report.UpdateTime = Store.Now();
                store.Push(Store.EmployeeGroup, "ReportAssigned", report.ToModel());
                return Results.Ok();
            });

            app.MapPost("api/report/accept", async (HttpContext context) =>
            {
                var me = store.Employee(context);
                return Decide(store, me, store.Reports.Find((await context.ReadJson<ReportAcceptBindingModel>()).ReportId), "Accepted");
            });

            app.MapPost("api/report/reject", async (HttpContext context) =>
            {
                var me = store.Employee(context);
                return Decide(store, me, store.Reports.Find((await context.ReadJson<ReportRejectBindingModel>()).ReportId), "Rejected");
            });

            app.MapGet("api/realnameauth/unaudited", (HttpContext context) =>
            {
                store.Employee(context);
                return Json(store.RealNameRequests.Where(r => !r.Audited).OrderBy(r => r.CreateTime).Select(r => r.ToModel()).ToList());
            });

            // The member's status becomes Passed or Rejected and the member is told; 409 once
            // audited.
            app.MapPost("api/realnameauth/audit", async (HttpContext context) =>
            {
                store.Employee(context);
                var body = await context.ReadJson<RealNameAuthAuditBindingModel>();
                var request = store.RealNameRequests.Find(body.RealNameAuthId.ToString());
                if (request.Audited)
                {
                    return Results.StatusCode(409);
                }
                request.Audited = true;
                request.User.RealNameStatus = body.IsAuthenticated == true ? "Passed" : "Rejected";
                store.Notify(request.User, null, body.IsAuthenticated == true ? "RealNameAuditPassed" : "RealNameAuditRejected");
                return Results.Ok();
            });
        }

        /// <summary>
        /// Upholds or rejects a report: 409 handled before, 406 not taken yet, 403 taken by
        /// another employee. The reporter is told.
        /// </summary>
        private static IResult Decide(Store store, User me, Report report, string status)
        {
            var code = report.Status is "Accepted" or "Rejected" ? 409 : report.Status == "Created" ? 406 : report.Employee != me ? 403 : 200;
            if (code == 200)
            {
                report.Status = status;
                report.UpdateTime = Store.Now();
                report.Bounty.Reported |= status == "Accepted";
                store.Push(Store.EmployeeGroup, "Report" + status, report.ToModel());
                store.Notify(report.Reporter, report.Bounty, "Report" + status);
            }
            return Results.StatusCode(code);
        }
    }
}
