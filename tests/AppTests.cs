/*
 * Runs the whole app on the host platform against store and printer programs started through
 * StandIn, driving it by setting entry texts and tapping buttons. Saved settings go to a fresh
 * file for each run, so each test first saves the user state it needs. Conditions that settle
 * asynchronously are handed to Until. Results are read from the captured host output, the
 * programs' Output and ApplicationContext.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using IxdaVik.lanbeZa.Printer.Models;
using IxdaVik.lanbeZa.Printer.Pages;
using Xamarin.Forms;
using Xunit;
using static IxdaVik.lanbeZa.Printer.Tests.StandIn;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxdaVik.lanbeZa.Printer.Tests
{
    /// <summary>
    /// The tests share ApplicationContext.Instance, one settings file and fixed ports, which is why
    /// parallel test runs are turned off.
    /// </summary>
    public class AppTests
    {
        static readonly StringWriter hostOutput = new StringWriter();

        static AppTests()
        {
            // Set before anything reads CrossSettings.Current, whose Settings reads this variable
            // once, so each run starts from an empty settings file.
            Environment.SetEnvironmentVariable("PLUGIN_SETTINGS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            // Synchronized because timer threads write pages and alerts while the tests read them.
            Console.SetOut(TextWriter.Synchronized(hostOutput));
            Platform.Init();
        }

        static string HostOutput => hostOutput.ToString();

        static StandIn Store(params string[] jobs)
        {
            var path = Path.GetTempFileName();
            // One account, test-store with owner and right, plus the given jobs; every test signs
            // in with this account.
            File.WriteAllText(path, @"{ ""Accounts"": [{ ""StoreUrl"": ""test-store"", ""UserId"": ""owner"", ""Password"": ""right"" }], ""Jobs"": [" + string.Join(",", jobs) + "] }");
            return new StandIn("StoreServer", path);
        }

        /// <summary>
        /// The body goes into the JSON text as is, so it must hold no quote or backslash.
        /// </summary>
        static string Job(int id, string type, string body) =>
            $@"{{ ""Id"": {id}, ""StoreUrl"": ""test-store"", ""Type"": ""{type}"", ""Header"": ""Order {id}"", ""Body"": ""{body}"", ""Footer"": ""Thanks"" }}";

        /// <summary>
        /// Starts the app on the host stand-in as a new process would, with the user as saved.
        /// </summary>
        static Application Start()
        {
            // A new User takes what is saved, as after a restart; the shared Printer is kept, so
            // printer fields set before Start apply.
            ApplicationContext.Instance.User = new User();
            var app = new App();
            Platform.Start(app);
            return app;
        }

        static Application StartSignedIn()
        {
            // Saving a valid account makes the new app sign in by itself; an empty modal stack
            // marks that as done.
            new User("test-store", "owner", "right").Valid = true;
            var app = Start();
            Until(() => app.MainPage.Navigation.ModalStack.Count == 0);
            return app;
        }

        static void Tap(Page page, string text, string parameter = null)
        {
            var button = ((IElementController)page).Descendants().OfType<Button>().Single(b => b.Text == text && (string)b.CommandParameter == parameter);
            // Taps under MainThread, as Platform.Input does, so the click cannot interleave with a
            // timer tick.
            lock (Platform.MainThread)
                ((IButtonController)button).SendClicked();
        }

        static PrinterSetting OpenSettings(Application app)
        {
            Tap(((NavigationPage)app.MainPage).CurrentPage, "Printer Settings");
            return (PrinterSetting)app.MainPage.Navigation.ModalStack.Single();
        }

        [Fact]
        public void StartShowsMainPageThenTheSignInPageWithNoSavedUser()
        {
            // Leaves no signed-in account from earlier tests, so Start must ask for one.
            new User().Valid = false;

            var app = Start();

            Assert.IsType<MainPage>(((NavigationPage)app.MainPage).CurrentPage);
            Assert.IsType<Authentication>(app.MainPage.Navigation.ModalStack.Single());
        }

        [Fact]
        public void SignInRefusesAWrongPasswordAndSavesTheRightOne()
        {
            using (var store = Store())
            {
                new User().Valid = false;
                var app = Start();
                var page = (Authentication)app.MainPage.Navigation.ModalStack.Single();
                page.FindByName<Entry>("StoreUrl").Text = "test-store";
                page.FindByName<Entry>("UserId").Text = "owner";
                page.FindByName<Entry>("Password").Text = "wrong";
                // Only output after this mark counts, so alerts from earlier tests cannot match.
                var seen = HostOutput.Length;

                Tap(page, "Log In");

                Until(() => HostOutput.Substring(seen).Contains("Alert: Sign in"));
                Assert.False(ApplicationContext.Instance.User.Valid);
                Assert.Equal(string.Empty, new User().StoreUrl);
                // True means the page handles the back button itself; the sign-in page stays the
                // only modal page.
                Assert.True(page.SendBackButtonPressed());
                Assert.Single(app.MainPage.Navigation.ModalStack);

                page.FindByName<Entry>("Password").Text = "right";
                Tap(page, "Log In");

                Until(() => app.MainPage.Navigation.ModalStack.Count == 0);
                Assert.True(ApplicationContext.Instance.User.Valid);
                var saved = new User();
                // The store URL and user id are saved, but Password reads back empty and the plain
                // password does not appear in the file.
                Assert.Equal(("test-store", "owner", string.Empty), (saved.StoreUrl, saved.UserId, saved.Password));
                Assert.DoesNotContain("right", File.ReadAllText(Environment.GetEnvironmentVariable("PLUGIN_SETTINGS_FILE")));
                Until(() => store.Output.Contains("Printer info from test-store"));
            }
        }

        [Fact]
        public void StartWithASavedAccountSignsInByItself()
        {
            using (var store = Store())
            {
                new User("test-store", "owner", "right").Valid = true;

                var app = Start();

                // The sign-in page shows first and closes by itself once the saved account is
                // accepted.
                Assert.IsType<Authentication>(app.MainPage.Navigation.ModalStack.Single());
                Until(() => app.MainPage.Navigation.ModalStack.Count == 0);
                Assert.True(ApplicationContext.Instance.User.Valid);
                Until(() => store.Output.Contains("Printer info from test-store"));
            }
        }

        [Fact]
        public void WaitingJobsPrintOnTheirKindsPrinterAndEachStateIsReported()
        {
            // One job per kind; the Korean body tests the ks_c_5601-1987 path end to end, since
            // the printer program decodes with that encoding.
            using (var store = Store(Job(11, "receipt", "Bulgogi x2"), Job(12, "kitchen", "김치찌개 x1"), Job(13, "dinein", "Soju x1")))
            using (var receiptPrinter = new StandIn("Printer", "9311"))
            using (var kitchenPrinter = new StandIn("Printer", "9312"))
            {
                var printer = ApplicationContext.Instance.Printer;
                (printer.ReceiptIp, printer.ReceiptPort) = ("127.0.0.1", 9311);
                (printer.KitchenIp, printer.KitchenPort) = ("127.0.0.1", 9312);
                // No dine-in printer: an empty IP gives EmptyField without connecting.
                printer.DineinIp = string.Empty;

                StartSignedIn();

                // DineIn is handled after the other kinds in each pass, so by the time it is
                // listed the receipt and kitchen jobs of that pass have been listed too.
                Until(() => MainPage.MainViewModel.Results.Any(result => result.EndsWith("DineIn 13 EmptyField")));
                Assert.Contains(MainPage.MainViewModel.Results, result => result.EndsWith("Receipt 11 Running"));
                Assert.Contains(MainPage.MainViewModel.Results, result => result.EndsWith("Kitchen 12 Running"));
                // The expected codes are 200 for Running and 401 for EmptyField; because the store
                // lists every job not at 200, job 13 is reported again on each later pass.
                Until(() => store.Output.Contains("Report: job 13 (dinein) 401"));
                Assert.Contains("Report: job 11 (receipt) 200", store.Output);
                Assert.Contains("Report: job 12 (kitchen) 200", store.Output);
                Assert.Contains("Bulgogi x2", receiptPrinter.Output);
                Assert.DoesNotContain("김치찌개", receiptPrinter.Output);
                Assert.Contains("김치찌개 x1", kitchenPrinter.Output);
                Assert.Contains("-------- cut --------", kitchenPrinter.Output);
            }
        }

        [Fact]
        public void APrinterNotReadyOrNotReachablePrintsNothingAndIsReported()
        {
            using (var store = Store(Job(21, "kitchen", "Bibimbap x1"), Job(22, "receipt", "Japchae x1")))
            using (var kitchenPrinter = new StandIn("Printer", "9313", "--cover-open"))
            {
                var printer = ApplicationContext.Instance.Printer;
                (printer.KitchenIp, printer.KitchenPort) = ("127.0.0.1", 9313);
                (printer.ReceiptIp, printer.ReceiptPort) = ("127.0.0.1", 9319);

                StartSignedIn();

                // The expected codes are 404 for PrintFail and 500 for ConnectionFail.
                Until(() => store.Output.Contains("Report: job 21 (kitchen) 404"));
                Assert.Contains("Report: job 22 (receipt) 500", store.Output);
                Assert.DoesNotContain("Bibimbap", kitchenPrinter.Output);
            }
        }

        [Fact]
        public void PrinterSettingsSaveKeepsTheFieldsAndCancelKeepsNothing()
        {
            using (Store())
            {
                var app = StartSignedIn();
                var page = OpenSettings(app);
                page.FindByName<Entry>("KitchenIp").Text = "127.0.0.1";
                // Typed as text; the saved port is expected to be the number 9400.
                page.FindByName<Entry>("KitchenPort").Text = "9400";

                Tap(page, "Save");

                Until(() => app.MainPage.Navigation.ModalStack.Count == 0);
                var saved = new Models.Printer();
                Assert.Equal(("127.0.0.1", 9400), (saved.KitchenIp, saved.KitchenPort));

                page = OpenSettings(app);
                page.FindByName<Entry>("KitchenIp").Text = "kitchen.invalid";
                // Cancel must leave both the saved and the shared KitchenIp as they were before.
                Tap(page, "Cancel");

                Until(() => app.MainPage.Navigation.ModalStack.Count == 0);
                Assert.Equal("127.0.0.1", new Models.Printer().KitchenIp);
                Assert.Equal("127.0.0.1", ApplicationContext.Instance.Printer.KitchenIp);
            }
        }

        [Fact]
        public void PrinterTestPrintsOnTheShownAddressAndAlertsItsStatus()
        {
            using (Store())
            using (var receiptPrinter = new StandIn("Printer", "9401"))
            {
                var page = OpenSettings(StartSignedIn());
                // These edits are not saved; Test uses them as typed.
                page.FindByName<Entry>("ReceiptIp").Text = "127.0.0.1";
                page.FindByName<Entry>("ReceiptPort").Text = "9401";
                page.FindByName<Entry>("DineinIp").Text = string.Empty;
                var seen = HostOutput.Length;

                Tap(page, "Test", "Receipt");

                // The status alert lists every PrinterStatus property, so any one of them shows
                // that the alert was written out.
                Until(() => HostOutput.Substring(seen).Contains("HasNoRecoverableError: True"));
                Assert.Contains("IsOnline: True", HostOutput.Substring(seen));
                Until(() => receiptPrinter.Output.Contains("-------- cut --------"));
                Assert.Contains("127.0.0.1:9401", receiptPrinter.Output);

                // Parsed ignoring case as PrintType.DineIn, which the alert spells DineIn.
                Tap(page, "Test", "Dinein");

                Until(() => HostOutput.Substring(seen).Contains("Enter the DineIn printer's IP address."));
            }
        }
    }
}
