extern alias server;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HeadlessForms;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using RewardsApp.Droid;
using RewardsApp.Models;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using RewardsApp.ViewModels.Account;
using RewardsApp.ViewModels.Bounty;
using RewardsApp.Views.Setting;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RewardsApp.Tests
{
    /// <summary>
    /// The phone and its backend as the tests use them: the server stand-in runs in this process on
    /// a loopback port, the app is created as the start creates it, and a test taps, types and
    /// reads alerts as a user does.
    /// </summary>
    public static class Phone
    {
        private static readonly StringWriter console = new StringWriter();
        private static int accounts;
        private static readonly Dictionary<string, int> read = new Dictionary<string, int>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static readonly Microsoft.AspNetCore.Builder.WebApplication server;

        /// <summary>
        /// The pages' click handlers ignore a click within 800 ms of the one they took before.
        /// </summary>
        private static readonly TimeSpan gap = TimeSpan.FromMilliseconds(850);
        private static TimeSpan tapped = -gap;
        private static readonly FieldInfo hasClicked = typeof(RewardsApp.Views.ClickHandler).GetField("hasClicked", BindingFlags.NonPublic | BindingFlags.Instance);

        public const string Staff = "staff@rewards.test";
        public const string StaffPassword = "Staff-123";

        static Phone()
        {
            var folder = Path.Combine(Path.GetTempPath(), "rewards-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("REWARDS_PREFERENCES", folder);
            // The local application-data folder, whose picture folders clearing the cache deletes.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            Console.SetOut(new Tee(Console.Out, console));
            server = server::RewardsServer.RewardsServerHost.Build(new[] { "--urls", url, "--REWARDS_EMPLOYEE=Staff," + Staff + "," + StaffPassword, "--Logging:LogLevel:Default=Warning" });
            server.StartAsync().Wait();
            Environment.SetEnvironmentVariable("REWARDS_BASE_URI", url + "/");
            HeadlessPlatform.Init();
        }

        /// <summary>
        /// Starts the app anew, as the start does, with the accept answer on every alert.
        /// </summary>
        public static App Start()
        {
            Environment.SetEnvironmentVariable("REWARDS_FINGERPRINT", null);
            HeadlessPlatform.AlertAnswer = (title, message) => true;
            HeadlessPlatform.ClearAlerts();
            return MainActivity.Start();
        }

        public static Page Current => Shell.Current.CurrentPage;

        /// <summary>
        /// Does something to the user interface on the phone's main thread, as a finger does.
        /// </summary>
        public static void OnMain(Action action)
        {
            HeadlessPlatform.OnMainThread(action);
        }

        /// <summary>
        /// Starts something on the phone's main thread and waits until it is done.
        /// </summary>
        public static Task OnMain(Func<Task> action)
        {
            Task task = null;
            HeadlessPlatform.OnMainThread(() => task = action());
            return task;
        }

        /// <summary>
        /// Goes to a route, as the app's own navigation does.
        /// </summary>
        public static Task GoTo(string route)
        {
            return OnMain(() => Shell.Current.GoToAsync(route));
        }

        /// <summary>
        /// Opens a root tab, as tapping it in the tab bar does, and waits for its page.
        /// </summary>
        public static async Task<T> Tab<T>() where T : Page
        {
            await GoTo("//" + typeof(T).Name);
            return await OnPage<T>();
        }

        /// <summary>
        /// Waits until the Shell shows a page of type T.
        /// </summary>
        public static async Task<T> OnPage<T>() where T : Page
        {
            await Until(() => Current is T, "page " + typeof(T).Name);
            return (T)Current;
        }

        public static async Task Until(Func<bool> condition, string what, int seconds = 15)
        {
            for (var i = 0; i < seconds * 20; i++)
            {
                var met = false;
                OnMain(() =>
                {
                    // A condition that waits on the server must not hold the main thread's queue.
                    SynchronizationContext.SetSynchronizationContext(null);
                    met = condition();
                });
                if (met)
                    return;
                await Task.Delay(50);
            }
            Assert.Fail($"waited for {what}; alerts: {string.Join(" | ", HeadlessPlatform.Alerts)}");
        }

        /// <summary>
        /// Waits until the page's live feed is connected.
        /// </summary>
        public static Task Connected(Page page)
        {
            var field = page.GetType().GetField("connection", BindingFlags.NonPublic | BindingFlags.Instance);
            return Until(() => (field.GetValue(page) as HubConnection)?.State == HubConnectionState.Connected, "the live feed of " + page.GetType().Name);
        }

        /// <summary>
        /// The network drops the page's live feed: the server loses the connection, and the
        /// page's client reconnects by itself under a new connection id. Waits until a page has
        /// joined the group again.
        /// </summary>
        public static async Task Drop(Page page, string group)
        {
            var connection = (HubConnection)page.GetType().GetField("connection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            var manager = server.Services.GetService(typeof(Microsoft.AspNetCore.SignalR.HubLifetimeManager<server::RewardsServer.RewardsHub>));
            var connections = (Microsoft.AspNetCore.SignalR.HubConnectionStore)manager.GetType().GetField("_connections", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
            read["JOIN " + group] = Printings("JOIN " + group);
            foreach (var context in connections)
                if (context.ConnectionId == connection.ConnectionId)
                    Microsoft.AspNetCore.SignalR.GetHttpContextExtensions.GetHttpContext(context).Abort();
            await Joined(group);
        }

        /// <summary>
        /// Waits for an alert that shows this text, then clears the alerts seen so far.
        /// </summary>
        public static async Task Alert(string text)
        {
            await Until(() => HeadlessPlatform.Alerts.Any(a => a.Contains(text)), "alert " + text);
            HeadlessPlatform.ClearAlerts();
        }

        /// <summary>
        /// The visible views below an element, depth first.
        /// </summary>
        public static IEnumerable<Element> Visible(Element root)
        {
            if (root is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return root;
            foreach (var child in ((IElementController)root).LogicalChildren.ToList())
                foreach (var element in Visible(child))
                    yield return element;
        }

        /// <summary>
        /// The visible view whose text reads so: a label, a button or a row.
        /// </summary>
        public static View ByText(Element root, string text)
        {
            return Visible(root).OfType<View>().FirstOrDefault(v => Text(v) == text)
                ?? throw new InvalidOperationException("nothing reads " + text);
        }

        /// <summary>
        /// Presses the button that reads so, once it is enabled and the click handlers take a tap
        /// again.
        /// </summary>
        public static async Task Press(Element root, string text)
        {
            await Spaced();
            View button = null;
            await Until(() => (button = Visible(root).OfType<View>().FirstOrDefault(v => (v is Button || v is Syncfusion.XForms.Buttons.SfButton) && v.IsEnabled && Text(v) == text)) != null, "enabled button " + text);
            Touch(button);
        }

        private static string Text(View view)
        {
            switch (view)
            {
                case Label label: return label.Text;
                case Button button: return button.Text;
                case Syncfusion.XForms.Buttons.SfButton button: return button.Text;
                default: return null;
            }
        }

        /// <summary>
        /// Waits for what is left of the gap since the last tap, not at all when that was long ago,
        /// and while the page's click handler still holds the last click.
        /// </summary>
        private static async Task Spaced()
        {
            var left = tapped + gap - clock.Elapsed;
            if (left > TimeSpan.Zero)
                await Task.Delay(left);
            await Until(() => !Holding(), "the page's click handler to let go");
        }

        /// <summary>
        /// Whether a click handler of the page on show still holds the last click: a busy phone
        /// may let go later than the 800 ms.
        /// </summary>
        private static bool Holding()
        {
            var page = Shell.Current?.CurrentPage;
            return page != null && page.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .Any(f => f.GetValue(page) is RewardsApp.Views.ClickHandler handler && (bool)hasClicked.GetValue(handler));
        }

        /// <summary>
        /// Taps a view as a finger does, once the click handlers take a tap again.
        /// </summary>
        public static async Task Tap(Element element)
        {
            await Spaced();
            Touch(element);
        }

        /// <summary>
        /// A button is clicked, anything else goes to the nearest tap recognizer at or above it;
        /// the time is noted for the next tap.
        /// </summary>
        private static void Touch(Element element)
        {
            OnMain(() =>
            {
                if (element is Button button)
                {
                    button.SendClicked();
                    return;
                }
                for (var e = element; e != null; e = e.Parent)
                {
                    if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().LastOrDefault() is TapGestureRecognizer tap)
                    {
                        tap.SendTapped(view);
                        return;
                    }
                }
                throw new InvalidOperationException("nothing to tap at " + element);
            });
            tapped = clock.Elapsed;
        }

        /// <summary>
        /// Taps what reads so, once the click handlers take a tap again.
        /// </summary>
        public static async Task Tap(Element root, string text)
        {
            await Spaced();
            View view = null;
            await Until(() => (view = Visible(root).OfType<View>().FirstOrDefault(v => Text(v) == text)) != null, "something reading " + text);
            Touch(view);
        }

        /// <summary>
        /// Types into the visible field with this placeholder: focus, text, then the focus leaves.
        /// </summary>
        public static async Task Type(Element root, string placeholder, string text)
        {
            InputView field = null;
            await Until(() => (field = Visible(root).OfType<InputView>().FirstOrDefault(v => v.Placeholder == placeholder)) != null, "field " + placeholder);
            OnMain(() =>
            {
                field.Focus();
                field.Text = text;
                field.Unfocus();
            });
        }

        private static string Printed
        {
            get
            {
                lock (console)
                    return console.ToString();
            }
        }

        /// <summary>
        /// The next verification code mailed to this address, as the server printed it.
        /// </summary>
        public static async Task<string> MailedCode(string address)
        {
            MatchCollection mails = null;
            read.TryGetValue(address, out var count);
            await Until(() => (mails = Regex.Matches(Printed, $"MAIL {Regex.Escape(address)}: (\\d+)")).Count > count, "mail to " + address);
            read[address] = count + 1;
            return mails[count].Groups[1].Value;
        }

        /// <summary>
        /// Waits until a page has joined this hub group once more than when last waited for, as
        /// the server printed it, so pushes to the group reach the page from then on.
        /// </summary>
        public static async Task Joined(string group)
        {
            var key = "JOIN " + group;
            read.TryGetValue(key, out var count);
            await Until(() => Printings(key) > count, "a page joining " + group);
            read[key] = count + 1;
        }

        /// <summary>
        /// How many times the server has printed this line.
        /// </summary>
        private static int Printings(string line) => Regex.Matches(Printed, $"^{Regex.Escape(line)}\\r?$", RegexOptions.Multiline).Count;

        /// <summary>
        /// A text no other test uses, such as a bounty's title.
        /// </summary>
        public static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// A fresh address for a new member.
        /// </summary>
        public static string NewAddress() => $"m{System.Threading.Interlocked.Increment(ref accounts)}x{Guid.NewGuid():N}".Substring(0, 12) + "@rewards.test";

        public const string Password = "Secret-1";

        /// <summary>
        /// A photo in the gallery: a JPEG file that the photo picker stand-in hands over.
        /// </summary>
        public static string Photo(int width = 64, int height = 48)
        {
            var path = Path.Combine(Path.GetTempPath(), $"rewards-photo-{width}x{height}.jpg");
            using (var bitmap = new SkiaSharp.SKBitmap(width, height))
            {
                bitmap.Erase(SkiaSharp.SKColors.Orange);
                using var data = SkiaSharp.SKImage.FromBitmap(bitmap).Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 90);
                File.WriteAllBytes(path, data.ToArray());
            }
            Environment.SetEnvironmentVariable("REWARDS_PHOTO", path);
            return path;
        }

        /// <summary>
        /// Registers a new member through the app's client: code sent, mailed, registered.
        /// </summary>
        public static async Task<string> Member(string name = null)
        {
            var address = NewAddress();
            using var service = new RewardsAPI(new DefaultCredentials()) { BaseUri = new Uri(Constants.BaseUri) };
            var sent = await service.SendRegistrationCodeWithHttpMessagesAsync(new RegisterCodeBindingModel { Account = address });
            await service.RegisterAsync(new RegisterBindingModel
            {
                UserName = name ?? address.Split('@')[0],
                Password = Password,
                ConfirmPassword = Password,
                Token = await sent.Response.Content.ReadAsStringAsync(),
                Code = await MailedCode(address)
            });
            return address;
        }

        /// <summary>
        /// Logs in through the app's log-in view model, which stores the ticket as the page does.
        /// </summary>
        public static async Task SignIn(string address, string password = Password)
        {
            Preferences.Remove("AuthTicket");
            var login = DependencyResolver.Instance.GetInstance<LoginPageViewModel>();
            login.Email = address;
            login.Password = password;
            OnMain(() => login.LoginCommand.Execute(null));
            await Until(() => Ticket != null, "ticket of " + address);
        }

        /// <summary>
        /// A new member signed in, the app started and on the settings tab.
        /// </summary>
        public static async Task<(string Address, SettingPage Settings)> SignedIn()
        {
            var address = await Member();
            await SignIn(address);
            Start();
            return (address, await Tab<SettingPage>());
        }

        /// <summary>
        /// The stored session, or null when signed out.
        /// </summary>
        public static AuthTicket Ticket => Preferences.ContainsKey("AuthTicket") ? JsonConvert.DeserializeObject<AuthTicket>(Preferences.Get("AuthTicket", string.Empty)) : null;

        /// <summary>
        /// The app's client, signed with the stored ticket or the given token.
        /// </summary>
        public static RewardsAPI Api(string token = null)
        {
            return new RewardsAPI(new Microsoft.Rest.TokenCredentials(token ?? Ticket.Token)) { BaseUri = new Uri(Constants.BaseUri) };
        }

        /// <summary>
        /// The access token of an account, for what another member or the employee does elsewhere.
        /// </summary>
        public static async Task<string> Token(string address, string password = Password)
        {
            using var service = new RewardsAPI(new DefaultCredentials()) { BaseUri = new Uri(Constants.BaseUri) };
            return (await service.AuthenticateAsync(new AuthBindingModel { Account = address, Password = password })).Token;
        }

        /// <summary>
        /// The access token of the employee account the server made at start.
        /// </summary>
        public static Task<string> StaffToken() => Token(Staff, StaffPassword);

        /// <summary>
        /// Publishes a bounty for the signed-in member through the publish page's view model, with
        /// a picture file and a place when given, and returns its id.
        /// </summary>
        public static async Task<Guid> Publish(string title, string category = "tasks", bool managed = false, bool targetMany = false, double amount = 20, string photo = null, params object[] location)
        {
            var publish = DependencyResolver.Instance.GetInstance<PublishViewModel>();
            await publish.CheckAuthTicket();
            publish.Title = title;
            publish.Amount = amount;
            publish.Description = "About " + title;
            publish.Category = category;
            publish.Managed = managed;
            publish.TargetMany = targetMany;
            publish.Location = location.Length > 0 ? location.ToList() : null;
            if (photo != null)
                OnMain(() => publish.Images.Add(new UploadImage { Content = Convert.ToBase64String(File.ReadAllBytes(photo)) }));
            Assert.Equal(string.Empty, await Outcome(publish, publish.PublishCommand));
            using var service = Api();
            return (await service.GetMyBountiesAsync()).PublishedBounties.Single(b => b.Title == title).Id.Value;
        }

        /// <summary>
        /// The employee passes or rejects a bounty's audit through the app's client.
        /// </summary>
        public static async Task Audit(Guid bountyId, bool pass = true)
        {
            using var service = Api(await StaffToken());
            await service.AuditBountyAsync(new BountyAuditBindingModel { BountyId = bountyId.ToString(), Pass = pass });
        }

        /// <summary>
        /// A bounty published by one new member, audited, taken by another, and the trade the
        /// publisher starts with the taker; the publisher is signed in at the end.
        /// </summary>
        public static async Task<(string Publisher, string Accepter, Guid TradeId)> Trade(string title, bool managed = false)
        {
            var publisher = await Member();
            var accepter = await Member();
            await SignIn(publisher);
            var bountyId = await Publish(title, managed: managed);
            await Audit(bountyId);
            await SignIn(accepter);
            var accepterId = Ticket.UserId;
            using (var service = Api())
                await service.AcceptBountyAsync(new BountyAcceptionBindingModel { BountyId = bountyId.ToString() });
            await SignIn(publisher);
            using (var service = Api())
            {
                await service.CreateTradeAsync(new TradeCreateBindingModel { BountyId = bountyId.ToString(), AccepterId = accepterId });
                var trade = (await service.GetBountyAggregateAsync(bountyId.ToString())).Accepters.Single().TradeInfo;
                return (publisher, accepter, trade.TradeId.Value);
            }
        }

        /// <summary>
        /// A party of the trade, or the employee, moves it on elsewhere through the app's client.
        /// </summary>
        public static async Task Move(string token, Guid tradeId, string status)
        {
            using var service = Api(token);
            await service.ChangeTradeStatusAsync(new TradeStatusChangeBindingModel { TradeId = tradeId.ToString(), NewStatus = status });
        }

        /// <summary>
        /// A new member signed in asks for the real-name check through the request page's view
        /// model, with a landscape and a portrait photo of the ID card.
        /// </summary>
        public static async Task<string> RequestRealName(string name)
        {
            var address = await Member();
            await SignIn(address);
            var request = DependencyResolver.Instance.GetInstance<RealNameAuthViewModel>();
            await request.CheckAuthTicket();
            request.RealName = name;
            request.SSN = "110101199003070011";
            request.Images.Add(new UploadImage { Content = Convert.ToBase64String(File.ReadAllBytes(Photo(64, 48))) });
            request.Images.Add(new UploadImage { Content = Convert.ToBase64String(File.ReadAllBytes(Photo(48, 64))) });
            Assert.Equal(string.Empty, await Outcome(request, request.AuthCommand));
            return address;
        }

        /// <summary>
        /// Runs a view model's command on the main thread, as its page does, and returns the
        /// error message it ends with; the test goes on off the main thread.
        /// </summary>
        private static async Task<string> Outcome(RewardsApp.ViewModels.BaseViewModel model, Command command)
        {
            var result = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            model.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(model.ErrorMessage))
                    result.TrySetResult(model.ErrorMessage);
            };
            OnMain(() => command.Execute(null));
            return await result.Task;
        }

        private class Tee : TextWriter
        {
            private readonly TextWriter first;
            private readonly TextWriter second;

            public Tee(TextWriter first, TextWriter second)
            {
                this.first = first;
                this.second = second;
            }

            public override Encoding Encoding => Encoding.UTF8;

            public override void Write(char value)
            {
                lock (second)
                {
                    first.Write(value);
                    second.Write(value);
                }
            }

            public override void WriteLine(string value)
            {
                lock (second)
                {
                    first.WriteLine(value);
                    second.WriteLine(value);
                }
            }
        }
    }
}
