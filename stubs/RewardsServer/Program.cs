// Part of the backend stand-in written for this project: builds the web app (routes, hub,
// one-at-a-time gate, timed events) and holds the small request and response helpers.
using System.Globalization;
using Newtonsoft.Json;

namespace RewardsServer
{
    /// <summary>
    /// Builds the whole server; tests start it in-process with "--urls".
    /// </summary>
    public static class RewardsServerHost
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddSignalR().AddNewtonsoftJsonProtocol();
            builder.Services.AddSingleton<Store>();
            var app = builder.Build();
            var store = app.Services.GetRequiredService<Store>();

            // Requests run one at a time; a route's HttpError becomes its status code.
            app.Use(async (context, next) =>
            {
                if (context.Request.Path.StartsWithSegments("/RewardsSignal"))
                {
                    await next();
                    return;
                }
                await store.Gate.WaitAsync();
                try
                {
                    await next();
                }
                catch (HttpError error)
                {
                    context.Response.StatusCode = error.Code;
                }
                finally
                {
                    store.Gate.Release();
                }
            });

            app.MapHub<RewardsHub>("/RewardsSignal");
            AccountRoutes.Map(app);
            BountyRoutes.Map(app);
            TradeRoutes.Map(app);
            HomeRoutes.Map(app);
            EmployeeRoutes.Map(app);

            // Bounties start and expire with time, so the store looks every second.
            var timer = new Timer(_ =>
            {
                store.Gate.Wait();
                try
                {
                    store.Sweep();
                }
                finally
                {
                    store.Gate.Release();
                }
            }, null, 1000, 1000);
            app.Lifetime.ApplicationStopping.Register(() => timer.Dispose());
            return app;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            RewardsServerHost.Build(args).Run();
        }
    }

    /// <summary>
    /// Small helpers the routes share.
    /// </summary>
    public static class Web
    {
        /// <summary>
        /// Reads the JSON body as <typeparamref name="T"/> with the models' own names; no or bad
        /// JSON is a 400.
        /// </summary>
        public static async Task<T> ReadJson<T>(this HttpContext context) where T : class
        {
            using var reader = new StreamReader(context.Request.Body);
            try
            {
                return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync()) ?? throw new HttpError(400);
            }
            catch (JsonException)
            {
                throw new HttpError(400);
            }
        }

        /// <summary>
        /// Reads a multipart form; anything else, or a broken one, is a 400.
        /// </summary>
        public static async Task<IFormCollection> ReadForm(this HttpContext context)
        {
            try
            {
                return context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : throw new HttpError(400);
            }
            catch (Exception error) when (error is InvalidDataException or IOException)
            {
                throw new HttpError(400);
            }
        }

        /// <summary>
        /// Answers JSON written with the models' own names.
        /// </summary>
        public static IResult Json(object value)
        {
            return Results.Text(JsonConvert.SerializeObject(value), "application/json");
        }

        public static string Query(this HttpContext context, string name)
        {
            return context.Request.Query[name];
        }

        /// <summary>
        /// The record with this id, else 404.
        /// </summary>
        public static T Find<T>(this IEnumerable<T> items, string id) where T : Entity
        {
            return (Guid.TryParse(id, out var guid) ? items.FirstOrDefault(x => x.Id == guid) : null) ?? throw new HttpError(404);
        }

        /// <summary>
        /// One page (1-based) of the items; a missing page is 1 and a missing size 10.
        /// </summary>
        public static List<T> Page<T>(this IEnumerable<T> items, ref int? page, ref int? size)
        {
            page = Math.Max(page ?? 1, 1);
            size = Math.Max(size ?? 10, 1);
            return items.Skip((page.Value - 1) * size.Value).Take(size.Value).ToList();
        }

        /// <summary>
        /// Reads a number written with a dot or a comma.
        /// </summary>
        public static double? Number(string text)
        {
            return double.TryParse(text?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : null;
        }
    }
}
