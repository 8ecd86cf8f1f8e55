extern alias server;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using HeadlessForms;
using Newtonsoft.Json;
using RewardsApp.Droid;
using RewardsApp.Models;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using RewardsApp.ViewModels.Account;
using RewardsApp.ViewModels.Bounty;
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

        public const string Staff = "staff@rewards.test";
        public const string StaffPassword = "Staff-123";

        static Phone()
        {
            var folder = Path.Combine(Path.GetTempPath(), "rewards-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("REWARDS_PREFERENCES", folder);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            Console.SetOut(new Tee(Console.Out, console));
            server::RewardsServer.RewardsServerHost.Build(new[] { "--urls", url, "--REWARDS_EMPLOYEE=Staff," + Staff + "," + StaffPassword, "--Logging:LogLevel:Default=Warning" }).StartAsync().Wait();
            Environment.SetEnvironmentVariable("REWARDS_BASE_URI", url + "/");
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
        /// Presses the button that reads so, after the 800 ms the pages' click handlers wait
        /// between taps.
        /// </summary>
        public static async Task Press(Element root, string text)
        {
            await Task.Delay(850);
            View button = null;
            await Until(() => (button = Visible(root).OfType<View>().FirstOrDefault(v => (v is Button || v is Syncfusion.XForms.Buttons.SfButton) && Text(v) == text)) != null, "button " + text);
            Tap(button);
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
        /// Taps a view as a finger does: a button is clicked, anything else goes to the nearest
        /// tap recognizer at or above it.
        /// </summary>
        public static void Tap(Element element)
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
        }

        /// <summary>
        /// Taps what reads so, after the 800 ms the pages' click handlers wait between taps.
        /// </summary>
        public static async Task Tap(Element root, string text)
        {
            await Task.Delay(850);
            View view = null;
            await Until(() => (view = Visible(root).OfType<View>().FirstOrDefault(v => Text(v) == text)) != null, "something reading " + text);
            Tap(view);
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
            await Until(() => Regex.Matches(Printed, $"^{Regex.Escape(key)}\\r?$", RegexOptions.Multiline).Count > count, "a page joining " + group);
            read[key] = count + 1;
        }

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
            login.LoginCommand.Execute(null);
            await Until(() => Ticket != null, "ticket of " + address);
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
        /// The access token of the employee account the server made at start.
        /// </summary>
        public static async Task<string> StaffToken()
        {
            using var service = new RewardsAPI(new DefaultCredentials()) { BaseUri = new Uri(Constants.BaseUri) };
            return (await service.AuthenticateAsync(new AuthBindingModel { Account = Staff, Password = StaffPassword })).Token;
        }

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
                publish.Images.Add(new UploadImage { Content = Convert.ToBase64String(File.ReadAllBytes(photo)) });
            var result = new TaskCompletionSource<string>();
            publish.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(publish.ErrorMessage))
                    result.TrySetResult(publish.ErrorMessage);
            };
            publish.PublishCommand.Execute(null);
            Assert.Equal(string.Empty, await result.Task);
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
