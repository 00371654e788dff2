// Stand-in for the phone platform (Android/iOS) that hosts the app: it does the platform's part
// and no more. Timers are real, main-thread calls run directly, pages are written to standard
// output as text, alerts are written out and accepted, and typed lines fill entries and tap buttons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using IxdaVik.lanbeZa.Printer;
using IxdaVik.lanbeZa.Printer.Contract;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public static class Platform
    {
        // Timer callbacks and typed input take turns, as on a platform's one main thread.
        public static readonly object MainThread = new object();

        static readonly List<Timer> timers = new List<Timer>();

        static Page shown;

        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDevice, HostDevice>();
            // Every alert is written out and answered true at once, where a real platform waits
            // for the user's tap.
            MessagingCenter.Subscribe<Page, AlertArguments>(MainThread, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"Alert: {alert.Title}: {alert.Message}");
                alert.SetResult(true);
            });
        }

        public static void Start(Application app)
        {
            app.ModalPushed += (sender, e) =>
            {
                Show(e.Modal);
                e.Modal.SendAppearing();
            };
            app.ModalPopped += (sender, e) => Show(app.MainPage.Navigation.ModalStack.LastOrDefault() ?? CurrentPage(app.MainPage));
            app.SendStart();
            Render(app.MainPage);
            Show(CurrentPage(app.MainPage));
            app.MainPage.SendAppearing();
        }

        static Page CurrentPage(Page page) => (page as IPageContainer<Page>)?.CurrentPage ?? page;

        /// <summary>
        /// The entries, buttons and lists of the shown page, numbered from 1 as written out.
        /// </summary>
        static List<Element> Controls() =>
            ((IElementController)shown).Descendants().Where(e => e is Entry || e is Button || e is ListView).ToList();

        // What a platform's renderer does for a page: until then the page holds back its alerts.
        static void Render(Page page) =>
            typeof(VisualElement).GetProperty("IsPlatformEnabled").SetValue(page, true);

        static void Show(Page page)
        {
            Render(page);
            shown = page;
            Console.WriteLine($"Shown: {page.GetType().Name}");
            var controls = Controls();
            for (int i = 0; i < controls.Count; i++)
                Console.WriteLine($"  [{i + 1}] {Describe(controls[i])}");
        }

        static string Describe(Element element)
        {
            switch (element)
            {
                case Entry entry:
                    return $"{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}";
                case Button button:
                    return $"({button.Text}{(button.CommandParameter == null ? "" : " " + button.CommandParameter)})";
                default:
                    return string.Join(Environment.NewLine + "      ", ((ListView)element).ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>());
            }
        }

        /// <summary>
        /// "N text" types text into entry N; "N" taps button N; anything else writes the page out again.
        /// </summary>
        public static void Input(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var controls = Controls();
            var control = int.TryParse(parts[0], out var n) && n >= 1 && n <= controls.Count ? controls[n - 1] : null;
            lock (MainThread)
            {
                if (control is Entry entry)
                    entry.Text = parts.Length > 1 ? parts[1] : string.Empty;
                else if (control is Button button)
                    ((IButtonController)button).SendClicked();
                else
                    Show(shown);
            }
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

            public string RuntimePlatform => "Host";

            /// <summary>
            /// Runs the action at once on the calling thread; Xamarin's Android and iOS platforms
            /// queue it for the UI thread instead.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                // Ticks run on thread-pool threads under the MainThread lock, not on a UI thread.
                timer = new Timer(state =>
                {
                    lock (MainThread)
                        if (!callback())
                            timer.Dispose();
                }, null, interval, interval);
                lock (timers)
                    timers.Add(timer);
            }

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            /// <summary>
            /// Every named size is 14 here, where a real platform gives each NamedSize its own
            /// value.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

            public Color GetNamedColor(string name) => Color.Default;

            /// <summary>
            /// Gives an empty size for every view, where a platform measures the native control.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public void QuitApplication() => Environment.Exit(0);

            public Ticker CreateTicker() => throw new NotSupportedException();

            public string GetHash(string input) => throw new NotSupportedException();

            public string GetMD5Hash(string input) => throw new NotSupportedException();

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class HostDevice : IDevice
        {
            public string DeviceName() => Environment.MachineName;

            public string GetVersion() => typeof(App).Assembly.GetName().Version.ToString();
        }
    }
}
