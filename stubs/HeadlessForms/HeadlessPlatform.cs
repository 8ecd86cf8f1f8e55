// Stand-in for the phone's Xamarin.Forms platform (what Forms.Init and the Android renderers
// provide), written for this project. Nothing is drawn: pages live in their logical tree, every
// element is marked platform-enabled as it joins the application, focus moves as on a phone,
// alerts and action sheets are printed as "ALERT title: message" and answered, and timers and
// main-thread calls run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessForms
{
    public static class HeadlessPlatform
    {
        private static readonly object padlock = new object();
        private static readonly List<string> alerts = new List<string>();
        private static bool initialized;
        private static VisualElement focused;

        /// <summary>
        /// Chooses the answer of an alert with two buttons from its title and message; by default
        /// the user presses the accept button.
        /// </summary>
        public static Func<string, string, bool> AlertAnswer { get; set; } = (title, message) => true;

        /// <summary>
        /// Chooses the button of an action sheet from its buttons; by default the first one.
        /// </summary>
        public static Func<IList<string>, string> ActionSheetAnswer { get; set; } = buttons => buttons.FirstOrDefault();

        /// <summary>
        /// How long the user reads an alert before pressing its button.
        /// </summary>
        private const int ReadingTime = 100;

        /// <summary>
        /// Every alert shown so far, as printed.
        /// </summary>
        public static IList<string> Alerts
        {
            get
            {
                lock (padlock)
                    return alerts.ToList();
            }
        }

        public static void ClearAlerts()
        {
            lock (padlock)
                alerts.Clear();
        }

        /// <summary>
        /// Does the part of Forms.Init that a phone does: platform services, device information,
        /// system resources and the alert handlers; once per process.
        /// </summary>
        public static void Init()
        {
            if (initialized)
                return;
            initialized = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(HeadlessPlatform), Page.AlertSignalName, async (page, args) =>
            {
                Show(args.Title, args.Message);
                await Task.Delay(ReadingTime);
                args.SetResult(args.Accept != null && AlertAnswer(args.Title, args.Message));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(HeadlessPlatform), Page.ActionSheetSignalName, async (page, args) =>
            {
                Show(args.Title, string.Join(", ", args.Buttons));
                await Task.Delay(ReadingTime);
                args.SetResult(ActionSheetAnswer(args.Buttons.ToList()));
            });
        }

        /// <summary>
        /// Does the part of loading an application that a phone's activity does: every element
        /// joined to it is platform-enabled, then it starts and its main page appears.
        /// </summary>
        public static void Start(Application application)
        {
            Application.Current = application;
            Enable(application);
            application.DescendantAdded += (sender, e) => Enable(e.Element);
            application.SendStart();
            if (application.MainPage is Shell shell)
            {
                shell.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Shell.CurrentState))
                        ShowCurrentContent(shell);
                };
                ShowCurrentContent(shell);
            }
            application.MainPage?.SendAppearing();
        }

        /// <summary>
        /// Creates the page of the Shell's current tab, as its renderer does when the tab shows.
        /// </summary>
        private static void ShowCurrentContent(Shell shell)
        {
            (shell.CurrentItem?.CurrentItem?.CurrentItem as IShellContentController)?.GetOrCreateContent();
        }

        private static void Enable(Element element)
        {
            if (element is VisualElement visual && !visual.IsPlatformEnabled)
            {
                visual.IsPlatformEnabled = true;
                visual.FocusChangeRequested += ChangeFocus;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Enable(child);
        }

        /// <summary>
        /// Gives or takes the focus as the keyboard would: one element holds it at a time.
        /// </summary>
        private static void ChangeFocus(object sender, VisualElement.FocusRequestArgs e)
        {
            var visual = (VisualElement)sender;
            if (e.Focus && focused != null && focused != visual)
                focused.Unfocus();
            focused = e.Focus ? visual : null;
            ((IVisualElementController)visual).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.Focus);
            e.Result = true;
        }

        private static void Show(string title, string message)
        {
            var text = $"ALERT {title}: {message}";
            lock (padlock)
                alerts.Add(text);
            Console.WriteLine(text);
        }

        private class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 2340);

            public override Size ScaledScreenSize => new Size(392.7, 850.9);

            public override double ScalingFactor => 2.75;
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class HeadlessTicker : Ticker
        {
            private Timer timer;

            protected override void EnableTimer()
            {
                timer = new Timer(_ => SendSignals(), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        private class PlatformServices : IPlatformServices
        {
            private static readonly HttpClient http = new HttpClient();
            private static readonly HashSet<Timer> timers = new HashSet<Timer>();

            public bool IsInvokeRequired => false;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// The caller's thread plays the main thread.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new HeadlessTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input)
            {
                using (var md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            string IPlatformServices.GetMD5Hash(string input) => GetHash(input);

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Large: return 22;
                    case NamedSize.Title: return 24;
                    case NamedSize.Header: return 96;
                    default: return 16;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri);

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri) => Console.WriteLine($"OPEN {uri}");

            /// <summary>
            /// The timer is kept until its callback returns false, and waits a whole interval
            /// after each run.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (callback())
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    }
                    else
                    {
                        lock (timers)
                            timers.Remove(timer);
                        timer.Dispose();
                    }
                });
                lock (timers)
                    timers.Add(timer);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication() => Environment.Exit(0);

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
        }
    }
}
