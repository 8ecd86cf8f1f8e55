// Part of the backend stand-in written for this project: the home page's overview and the
// member's own notifications.
using RewardsApp.Service.Models;
using static RewardsServer.Web;

namespace RewardsServer
{
    public static class HomeRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();

            // Needs no user: the count of open bounties and the five newest of them.
            app.MapGet("api/overview/data", () =>
            {
                var open = store.Bounties.Where(b => b.IsOpen).OrderByDescending(b => b.CreateTime).ToList();
                return Json(new OverviewTransferModel(open.Count, open.Take(5).Select(b => b.ToModel()).ToList()));
            });

            app.MapGet("api/notification/list", (HttpContext context) =>
            {
                var me = store.Caller(context);
                return Json(store.Notes.Where(n => n.Owner == me).Select(n => n.Model).OrderByDescending(n => n.CreateTime).ToList());
            });

            // Ids of other members' notifications are left alone.
            app.MapPost("api/notification/read", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var ids = (await context.ReadJson<MarkAsReadBindingModel>()).NotificationIds ?? new List<Guid?>();
                store.Notes.Where(n => n.Owner == me && ids.Contains(n.Model.Id)).ToList().ForEach(n => n.Model.IsRead = true);
                return Results.Ok();
            });

            app.MapPost("api/notification/delete", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var ids = (await context.ReadJson<DeleteNotificationsBindingModel>()).NotificationIds ?? new List<Guid?>();
                store.Notes.RemoveAll(n => n.Owner == me && ids.Contains(n.Model.Id));
                return Results.Ok();
            });
        }
    }
}
