// Stand-in for the phone's Xamarin.Forms platform (what Forms.Init and the Android renderers
// provide), written for this project. Nothing is drawn: pages live in their logical tree, every
// element is marked platform-enabled as it joins the application, focus moves as on a phone,
// carousels show their items, alerts are printed as "ALERT title: message" and answered, and
// timers and main-thread calls run. The main thread is played by a lock: the work of the user
// interface runs one piece at a time, with the main thread's culture, and the awaiting code of
// its handlers goes on there in order; a view changed by another thread throws, as on a phone.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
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
        private static readonly object mainThread = new object();
        private static readonly BlockingCollection<Action> posted = new BlockingCollection<Action>();
        private static readonly SynchronizationContext mainContext = new MainThreadContext();
        private static CultureInfo mainCulture;
        private static CultureInfo mainUICulture;
        private static bool initialized;
        private static VisualElement focused;

        /// <summary>
        /// Chooses the answer of an alert with two buttons from its title and message; by default
        /// the user presses the accept button.
        /// </summary>
        public static Func<string, string, bool> AlertAnswer { get; set; } = (title, message) => true;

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
            new Thread(RunPosted) { IsBackground = true, Name = "main thread queue" }.Start();
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(HeadlessPlatform), Page.AlertSignalName, async (page, args) =>
            {
                // The alert of a page that has left the running application has no view to show
                // on, so it is neither shown nor answered, as on a phone.
                Element joined = page;
                while (joined != null && !(joined is Application))
                    joined = joined.Parent;
                if (joined != Application.Current)
                    return;
                Show(args.Title, args.Message);
                await Task.Delay(ReadingTime);
                args.SetResult(args.Accept != null && AlertAnswer(args.Title, args.Message));
            });
        }

        /// <summary>
        /// Runs an action on the main thread: one piece of work at a time, with the main thread's
        /// synchronization context, so that a handler's awaiting code goes on there, and with the
        /// main thread's culture, which the work may change for the pieces after it, whichever
        /// thread runs them.
        /// </summary>
        public static void OnMainThread(Action action)
        {
            var outermost = !Monitor.IsEntered(mainThread);
            lock (mainThread)
            {
                var previous = SynchronizationContext.Current;
                var callerCulture = CultureInfo.CurrentCulture;
                var callerUICulture = CultureInfo.CurrentUICulture;
                SynchronizationContext.SetSynchronizationContext(mainContext);
                if (outermost && mainCulture != null)
                {
                    CultureInfo.CurrentCulture = mainCulture;
                    CultureInfo.CurrentUICulture = mainUICulture;
                }
                try
                {
                    action();
                }
                finally
                {
                    if (outermost)
                    {
                        mainCulture = CultureInfo.CurrentCulture;
                        mainUICulture = CultureInfo.CurrentUICulture;
                        CultureInfo.CurrentCulture = callerCulture;
                        CultureInfo.CurrentUICulture = callerUICulture;
                    }
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
            }
        }

        /// <summary>
        /// Runs the work posted to the main thread in order; an exception is printed, as a
        /// phone's crash log would show it.
        /// </summary>
        private static void RunPosted()
        {
            foreach (var action in posted.GetConsumingEnumerable())
            {
                try
                {
                    OnMainThread(action);
                }
                catch (Exception e)
                {
                    Console.WriteLine("UNHANDLED " + e);
                }
            }
        }

        private class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => posted.Add(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => OnMainThread(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>
        /// Does the part of loading an application that a phone's activity does, on the main
        /// thread: the page of an application loaded before disappears, the application is
        /// created, every element joined to it is platform-enabled, then it starts and its main
        /// page appears.
        /// </summary>
        public static Application Start(Func<Application> create)
        {
            Application application = null;
            OnMainThread(() =>
            {
                Application.Current?.MainPage?.SendDisappearing();
                Start(application = create());
            });
            return application;
        }

        private static void Start(Application application)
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
                visual.PropertyChanged += CheckMainThread;
                if (visual is CarouselView carousel)
                    ShowItems(carousel);
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Enable(child);
        }

        /// <summary>
        /// Throws as a phone's view does when a thread other than the main thread changes it.
        /// </summary>
        private static void CheckMainThread(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Device.IsInvokeRequired)
                throw new InvalidOperationException($"Only the main thread may change a view ({sender.GetType().Name}.{e.PropertyName})");
        }

        /// <summary>
        /// Shows a carousel's items as its renderer does: one view per item from the item
        /// template, rebuilt as the items change; the position and the current item follow each
        /// other, and a scroll request moves the position.
        /// </summary>
        private static void ShowItems(CarouselView carousel)
        {
            var items = new List<object>();
            var views = new List<View>();
            INotifyCollectionChanged followed = null;

            void Rebuild()
            {
                foreach (var view in views)
                    carousel.RemoveLogicalChild(view);
                views.Clear();
                items = carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                foreach (var item in items)
                {
                    var template = carousel.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, carousel) : carousel.ItemTemplate;
                    if (template?.CreateContent() is View view)
                    {
                        view.BindingContext = item;
                        views.Add(view);
                        carousel.AddLogicalChild(view);
                    }
                }
                if (items.Count > 0 && !items.Contains(carousel.CurrentItem))
                    carousel.CurrentItem = items[Math.Min(carousel.Position, items.Count - 1)];
            }

            void Follow()
            {
                if (followed != null)
                    followed.CollectionChanged -= OnItemsChanged;
                followed = carousel.ItemsSource as INotifyCollectionChanged;
                if (followed != null)
                    followed.CollectionChanged += OnItemsChanged;
                Rebuild();
            }

            void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Device.BeginInvokeOnMainThread(Rebuild);

            carousel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == ItemsView.ItemsSourceProperty.PropertyName || e.PropertyName == ItemsView.ItemTemplateProperty.PropertyName)
                    Follow();
            };
            carousel.PositionChanged += (sender, e) =>
            {
                if (e.CurrentPosition >= 0 && e.CurrentPosition < items.Count)
                    carousel.CurrentItem = items[e.CurrentPosition];
            };
            carousel.CurrentItemChanged += (sender, e) =>
            {
                var index = items.IndexOf(e.CurrentItem);
                if (index >= 0)
                    carousel.Position = index;
            };
            carousel.ScrollToRequested += (sender, e) =>
            {
                var index = e.Mode == ScrollToMode.Element ? items.IndexOf(e.Item) : e.Index;
                if (index >= 0 && index < items.Count)
                    carousel.Position = index;
            };
            Follow();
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
                timer = new Timer(_ => posted.Add(() => SendSignals()), null, 16, 16);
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

            public bool IsInvokeRequired => !Monitor.IsEntered(mainThread);

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// On the main thread the action runs at once; from another thread it is queued to
            /// the main thread, and the caller goes on.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action)
            {
                if (Monitor.IsEntered(mainThread))
                    action();
                else
                    posted.Add(action);
            }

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
            /// The timer's callback runs on the main thread; the timer is kept until the callback
            /// returns false, and waits a whole interval after each run.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => posted.Add(() =>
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
                }));
                lock (timers)
                    timers.Add(timer);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication() => Environment.Exit(0);

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
        }
    }
}
