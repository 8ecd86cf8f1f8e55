/*
 * Tests the employee console's lists against a live server: bounties to audit, orders of managed
 * trades, reports and real-name requests. OpenConsole signs the staff in, restarts the app, waits
 * in Settled until the four lists have loaded and the staff group has been joined, and then taps a
 * tab. Console work runs inside try blocks whose finally calls Leave, so every test ends on the
 * settings tab. Row finds a row by a label's exact text and returns that label's parent. Line and
 * Shows read inside such a row. Other accounts act through tokens from Phone.Token and StaffToken
 * passed to Phone.Api, so seeding does not depend on who the app has signed in.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using HeadlessForms;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using RewardsApp.Views.Account;
using RewardsApp.Views.Bounty;
using RewardsApp.Views.Employee;
using RewardsApp.Views.Home;
using RewardsApp.Views.Setting;
using RewardsApp.Views.Trade;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RewardsApp.Tests
{
    /// <summary>
    /// The employee console: bounties to audit, orders of managed trades, reports and real-name
    /// requests, each list live; and the console without a session.
    /// </summary>
    public class EmployeeTests
    {
        /// <summary>
        /// The employee signed in, the app started anew and the console open on one of its tabs.
        /// </summary>
        private static async Task<EmployeePage> OpenConsole(string tab)
        {
            await Phone.SignIn(Phone.Staff, Phone.StaffPassword);
            Phone.Start();
            // The console settles before the tab is tapped, so the tap does not race its first
            // loads.
            var page = await Settled(await Phone.Tab<EmployeePage>());
            await Phone.Tap(page, tab);
            return page;
        }

        /// <summary>
        /// Waits until the console has appeared, loaded its four lists and joined the employees'
        /// group for the live rows, as it does each time.
        /// </summary>
        private static async Task<EmployeePage> Settled(EmployeePage page)
        {
            await Loaded(page);
            await Phone.Joined("EmployeeSignalRGroup");
            return page;
        }

        private static Task Loaded(EmployeePage page)
        {
            // The shell must be on the console's own absolute route, and none of the four view
            // models may still be busy.
            return Phone.Until(() => Shell.Current.CurrentState.Location.OriginalString == "//EmployeePage"
                && new ViewModels.BaseViewModel[] { page.OrderViewModel, page.ReportViewModel, page.AuditViewModel, page.RealNameAuditViewModel }.All(list => list.IsBusy != true),
                "the console's lists");
        }

        /// <summary>
        /// Leaves the console for the settings tab, so that it stops listening before the next
        /// start.
        /// </summary>
        private static async Task Leave()
        {
            // When the console is showing, its loads are allowed to finish before navigating away.
            if (Phone.Current is EmployeePage page)
                await Loaded(page);
            // An absolute route switches straight to the settings tab.
            await Phone.GoTo("//SettingPage");
            await Phone.OnPage<SettingPage>();
        }

        /// <summary>
        /// Waits for the row that shows this title and answers it.
        /// </summary>
        private static async Task<View> Row(Page page, string title)
        {
            Label label = null;
            // The label is assigned inside the condition so it can be returned after the wait.
            // FirstOrDefault takes the first visible label with exactly this text.
            await Phone.Until(() => (label = Phone.Visible(page).OfType<Label>().FirstOrDefault(l => l.Text == title)) != null, "row " + title);
            // This works only when the title label sits directly inside the row's layout.
            return (View)label.Parent;
        }

        /// <summary>
        /// What a row's line with this caption reads, the caption included; null when hidden.
        /// </summary>
        private static string Line(View row, string caption)
        {
            // A line is a formatted label whose first span is the caption. ToString joins all its
            // spans, so the result reads as the caption followed by the value, for example
            // Language.OrderStatus + "Created". It is null when no visible label matches.
            return Phone.Visible(row).OfType<Label>().Where(l => l.FormattedText?.Spans.FirstOrDefault()?.Text == caption)
                .Select(l => l.FormattedText.ToString()).FirstOrDefault();
        }

        private static bool Shows(View row, string button)
        {
            // Only buttons inside this row count, so other rows' buttons are ignored.
            return Phone.Visible(row).OfType<Syncfusion.XForms.Buttons.SfButton>().Any(b => b.Text == button);
        }

        /// <summary>
        /// The member signed in and the app started: the unread count on the home page.
        /// </summary>
        private static async Task<string> Unread(string address)
        {
            await Phone.SignIn(address);
            Phone.Start();
            var home = await Phone.OnPage<HomePage>();
            var badge = home.FindByName<Label>("unReadBadge");
            // The badge is waited for until it is visible. Its text is the unread count, which the
            // tests expect to be "1".
            await Phone.Until(() => badge.IsVisible, "unread notifications");
            return badge.Text;
        }

        [Fact]
        public async Task AuditListShowsNewBountiesLiveToTheStaffOnlyAndATapOpensTheAudit()
        {
            var publisher = await Phone.Member();
            await Phone.SignIn(publisher);
            Phone.Start();
            // A member opens the console tab and is connected, but must not receive staff rows.
            var members = await Phone.Tab<EmployeePage>();
            await Phone.Connected(members);
            var first = Phone.Unique("Lost cat");
            await Phone.Publish(first);
            // The one-second pause gives a live row time to arrive if it were sent, so the absence
            // check means something.
            await Task.Delay(1000);
            Assert.DoesNotContain(members.AuditViewModel.AuditingBounties, bounty => bounty.Title == first);

            var page = await OpenConsole(Language.Audit);
            try
            {
                var row = await Row(page, first);
                // The row also carries the line "About " followed by the title.
                Assert.NotNull(Phone.ByText(row, "About " + first));
                // The next bounty is published as the member again, while the console stays open.
                await Phone.SignIn(publisher);
                var second = Phone.Unique("Lost dog");
                await Phone.Publish(second);
                row = await Row(page, second);
                var titles = Phone.Visible(page).OfType<Label>().Select(l => l.Text).ToList();
                // The newer bounty is listed above the older one.
                Assert.True(titles.IndexOf(second) < titles.IndexOf(first));
                // After a dropped connection the console joins the staff group again.
                await Phone.Drop(page, "EmployeeSignalRGroup");
                var third = Phone.Unique("Lost bird");
                await Phone.Publish(third);
                // The third bounty can reach the console only after it has rejoined the group.
                await Row(page, third);

                // The audit itself runs on the bounty's page, opened for the audit.
                await Phone.Tap(row);
                Assert.Equal("audit", (await Phone.OnPage<DetailPage>()).Source);
            }
            finally
            {
                // Leave runs even when an assertion fails, so the next test does not start on the
                // console.
                await Leave();
            }
        }

        [Fact]
        public async Task OrderOfAManagedTradeIsTakenAndFollowsTheTradeToItsEnd()
        {
            var title = Phone.Unique("Carry a sofa");
            var (publisher, accepter, tradeId) = await Phone.Trade(title, managed: true);
            // The ticket's token is read before OpenConsole signs the staff in, because the ticket
            // changes with the session.
            var publisherToken = Phone.Ticket.Token;
            var accepterToken = await Phone.Token(accepter);
            var page = await OpenConsole(Language.Order);
            try
            {
                var row = await Row(page, title);
                Assert.Equal(Language.OrderStatus + "Created", Line(row, Language.OrderStatus));
                // The trade details button is hidden until an employee has taken the order.
                Assert.False(Shows(row, Language.OrderTradeDetails));
                await Phone.Press(row, Language.IllHandle);

                // Taking the order changes the status to EmployeeAssigned and names the handling
                // employee, and the take button goes away.
                await Phone.Until(() => Line(row, Language.OrderStatus) == Language.OrderStatus + "EmployeeAssigned", "order taken");
                Assert.Equal(Language.OrderHandleEmployee + "Staff", Line(row, Language.OrderHandleEmployee));
                Assert.False(Shows(row, Language.IllHandle));

                // The employee moves the trade on the trade's page; here through the client.
                await Phone.Move(accepterToken, tradeId, "Fullfilled");
                // The moves must follow this order, each made by the party whose token is passed:
                // the accepter fulfils, the publisher pays the platform, the staff pays the
                // accepter, and the publisher finishes.
                await Phone.Move(publisherToken, tradeId, "PaidToPlatform");
                await Phone.Move(await Phone.StaffToken(), tradeId, "PaidToAccepter");
                await Phone.Move(publisherToken, tradeId, "Finished");
                // The row follows each move live until the status reads Finished.
                await Phone.Until(() => Line(row, Language.OrderStatus) == Language.OrderStatus + "Finished", "order finished");
                using (var service = Phone.Api(accepterToken))
                {
                    var trade = await service.GetTradeAggregateAsync(tradeId.ToString());
                    Assert.Equal("Finished", trade.Trade.Status);
                    Assert.Equal(120, trade.Accepter.Credit);
                }

                await Phone.Press(row, Language.OrderTradeDetails);
                // Trade details opens the trade page for this trade's id.
                Assert.Equal(tradeId.ToString(), (await Phone.OnPage<TradePage>()).TradeId);
                await Phone.GoTo("..");
                // Coming back shows the console again, so it is settled once more before the row
                // is looked up.
                await Phone.Press(await Row(await Settled(await Phone.OnPage<EmployeePage>()), title), Language.OrderBountyDetails);
                await Phone.OnPage<DetailPage>();
            }
            finally
            {
                await Leave();
            }
        }

        [Fact]
        public async Task ReportsAreTakenThenUpheldOrRejectedAndTheReportersAreTold()
        {
            await Phone.SignIn(await Phone.Member());
            var upheld = Phone.Unique("Fake prize");
            var upheldId = await Phone.Publish(upheld);
            var rejected = Phone.Unique("Walk a dog");
            var rejectedId = await Phone.Publish(rejected);
            var first = await Phone.Member();
            var second = await Phone.Member();
            using (var service = Phone.Api(await Phone.Token(first)))
                await service.ReportBountyAsync(new ReportBindingModel { BountyId = upheldId.ToString(), Content = "A scam" });

            var page = await OpenConsole(Language.EmployeeReport);
            try
            {
                var row = await Row(page, upheld);
                Assert.Equal(Language.ReportRecordContent + "A scam", Line(row, Language.ReportRecordContent));
                using (var service = Phone.Api(await Phone.Token(second)))
                    await service.ReportBountyAsync(new ReportBindingModel { BountyId = rejectedId.ToString(), Content = "Looks odd" });
                var other = await Row(page, rejected);

                await Phone.Press(row, Language.IllHandle);
                await Phone.Until(() => Line(row, Language.ReportStatus) == Language.ReportStatus + "EmployeeAssigned", "report taken");
                Assert.Equal(Language.ReportHandleEmployee + "Staff", Line(row, Language.ReportHandleEmployee));
                // The report must be taken before it can be upheld. Approving moves its status to
                // Accepted.
                await Phone.Press(row, Language.ReportApprove);
                await Phone.Until(() => Line(row, Language.ReportStatus) == Language.ReportStatus + "Accepted", "report upheld");

                await Phone.Press(other, Language.IllHandle);
                await Phone.Press(other, Language.ReportReject);
                // The other report is taken and then rejected, and its row shows Rejected.
                await Phone.Until(() => Line(other, Language.ReportStatus) == Language.ReportStatus + "Rejected", "report rejected");

                await Phone.Press(row, Language.ReportBountyDetails);
                await Phone.OnPage<DetailPage>();
            }
            finally
            {
                await Leave();
            }

            // Unread signs the reporter in, so the argumentless Api call below reads that
            // reporter's notifications. Exactly one must exist, and it must match the decision on
            // their report.
            Assert.Equal("1", await Unread(first));
            using (var service = Phone.Api())
                Assert.Equal("ReportAccepted", (await service.GetNotificationsAsync()).Single().NotificationType);
            Assert.Equal("1", await Unread(second));
            using (var service = Phone.Api())
                Assert.Equal("ReportRejected", (await service.GetNotificationsAsync()).Single().NotificationType);
        }

        [Fact]
        public async Task RealNameRequestsArePassedOrRejectedOnTheirPageAndTheMembersAreTold()
        {
            var first = Phone.Unique("Han Meimei");
            var second = Phone.Unique("Li Lei");
            // The first request is made before the console opens, and the second while it is open.
            var rejected = await Phone.RequestRealName(first);
            var page = await OpenConsole(Language.RealNameAudit);
            string passed;
            try
            {
                await Row(page, first);
                passed = await Phone.RequestRealName(second);
                // The staff session is restored before the console is used again.
                await Phone.SignIn(Phone.Staff, Phone.StaffPassword);
                await Phone.Tap(page, second);

                var detail = await Phone.OnPage<RealNameAuditDetailPage>();
                Assert.NotNull(Phone.ByText(detail, second));
                Assert.NotNull(Phone.ByText(detail, "110101199003070011"));
                // The two pictures' heights are screen width times fixed ratios. On a 360-wide
                // screen that gives 270 and about 480.2.
                var width = Device.Info.ScaledScreenSize.Width;
                var heights = Phone.Visible(detail).OfType<Image>().Select(i => i.HeightRequest).ToList();
                Assert.Equal(2, heights.Count);
                Assert.Equal(width * 384 / 512, heights[0], 6);
                Assert.Equal(width * 683 / 512, heights[1], 6);
                await Phone.Press(detail, Language.AuditPass);
                await Phone.Alert(Language.RealNameActionSuccess);
                // A pass shows the success alert and returns to the console, which loads again.
                page = await Settled(await Phone.OnPage<EmployeePage>());

                await Phone.Tap(page, first);
                detail = await Phone.OnPage<RealNameAuditDetailPage>();
                await Phone.Press(detail, Language.AuditReject);
                await Settled(await Phone.OnPage<EmployeePage>());
                // Exactly one alert holds the success text, so the reject returns to the console
                // without one.
                Assert.Single(HeadlessPlatform.Alerts, a => a.Contains(Language.RealNameActionSuccess));
                // Both handled requests leave the list.
                await Phone.Until(() => !Phone.Visible(page).OfType<Label>().Any(l => l.Text == first || l.Text == second), "requests done");
            }
            finally
            {
                await Leave();
            }

            Assert.Equal("1", await Unread(passed));
            // Unread signed in the passed member, so the ticket now carries that member's status.
            Assert.Equal("Passed", Phone.Ticket.RealNameStatus);
            await Phone.Tap(await Phone.Tab<SettingPage>(), Language.RealNameAudit);
            // A member who has passed gets the already-audited alert instead of the form.
            await Phone.Alert(Language.RealNameAudited);

            Assert.Equal("1", await Unread(rejected));
            Assert.Equal("Rejected", Phone.Ticket.RealNameStatus);
            await Phone.Tap(await Phone.Tab<SettingPage>(), Language.RealNameAudit);
            // A rejected member is sent to the real-name form to apply again.
            await Phone.OnPage<RealNameAuthPage>();
        }

        [Fact]
        public async Task ListsLoadEightAtATimeAndTheNextPageAtTheirEnd()
        {
            await Phone.SignIn(await Phone.Member());
            var titles = Enumerable.Range(1, 9).Select(i => Phone.Unique("Page " + i)).ToList();
            var reporter = await Phone.Token(await Phone.Member());
            // Each bounty is unaudited and reported once, so all nine appear in both the audit
            // list and the report list.
            foreach (var title in titles)
            {
                var id = await Phone.Publish(title);
                using var service = Phone.Api(reporter);
                await service.ReportBountyAsync(new ReportBindingModel { BountyId = id.ToString(), Content = "Spam" });
            }

            var page = await OpenConsole(Language.Audit);
            try
            {
                // Both lists page by eight. titles[1] is on the first page, and titles[0], the
                // oldest, appears only after Load more.
                foreach (var tab in new[] { Language.Audit, Language.EmployeeReport })
                {
                    await Phone.Tap(page, tab);
                    await Row(page, titles[1]);
                    Assert.DoesNotContain(Phone.Visible(page).OfType<Label>(), l => l.Text == titles[0]);
                    await Phone.Tap(page, "Load more");
                    await Row(page, titles[0]);
                }
            }
            finally
            {
                await Leave();
            }
        }

        [Fact]
        public async Task ClosedOrdersReportsAndRequestsRefuseTheEmployeesAction()
        {
            var title = Phone.Unique("Paint a fence");
            var (_, _, tradeId) = await Phone.Trade(title, managed: true);
            // The move is made with the session Trade leaves signed in, and it cancels the order.
            await Phone.Move(Phone.Ticket.Token, tradeId, "FaultedPublisher");
            var reported = Phone.Unique("Sell a phone");
            var reportedId = await Phone.Publish(reported);
            using (var service = Phone.Api(await Phone.Token(await Phone.Member())))
                await service.ReportBountyAsync(new ReportBindingModel { BountyId = reportedId.ToString(), Content = "Stolen" });
            using (var service = Phone.Api(await Phone.StaffToken()))
            {
                // The report is looked for on the first page of eight only.
                var report = (await service.GetReportsAsync(new GetReportsBindingModel { CurrentPage = 1, PageSize = 8 })).SearchResult.First(r => r.ReportedBountyTitle == reported);
                await service.AssignReportEmployeeAsync(new ReportAssignBindingModel { ReportId = report.Id.ToString() });
                // The staff takes and upholds the report through the client, so the console then
                // offers a rejection of a report that is already closed.
                await service.AcceptReportAsync(new ReportAcceptBindingModel { ReportId = report.Id.ToString() });
            }
            var name = Phone.Unique("Wang Fang");
            await Phone.RequestRealName(name);

            var page = await OpenConsole(Language.Order);
            try
            {
                var row = await Row(page, title);
                Assert.Equal(Language.OrderStatus + "Canceled", Line(row, Language.OrderStatus));
                await Phone.Press(row, Language.IllHandle);
                // Taking a canceled order is refused with the 403 alert.
                await Phone.Alert(Language.OrderAssignSelf403);

                await Phone.Tap(page, Language.EmployeeReport);
                row = await Row(page, reported);
                await Phone.Press(row, Language.ReportReject);
                // Rejecting the report that was already upheld is refused with 409.
                await Phone.Alert(Language.ReportReject409);

                await Phone.Tap(page, Language.RealNameAudit);
                await Phone.Tap(page, name);
                var detail = await Phone.OnPage<RealNameAuditDetailPage>();
                using (var service = Phone.Api(await Phone.StaffToken()))
                {
                    var request = (await service.GetUnauditedRecordsAsync()).Single(r => r.RealName == name);
                    // The request is passed through the client while its detail page is open, so
                    // the page's reject acts on a request that is already closed.
                    await service.AuditRealNameAuthAsync(new RealNameAuthAuditBindingModel { RealNameAuthId = new Guid(request.Id), IsAuthenticated = true });
                }
                await Phone.Press(detail, Language.AuditReject);
                await Phone.Alert(Language.RealNameActionError);
                // The error leaves the detail page open.
                Assert.Same(detail, Phone.Current);
                await Phone.GoTo("..");
                await Settled(await Phone.OnPage<EmployeePage>());
            }
            finally
            {
                await Leave();
            }
        }

        [Fact]
        public async Task ConsoleAsksToLogInWithoutASessionAndTellsListsTheServerRefuses()
        {
            // Removing the stored ticket means the app starts without a session.
            Preferences.Remove("AuthTicket");
            Phone.Start();
            await Phone.Tab<EmployeePage>();
            // With no session, the console tab asks the user to log in.
            await Phone.Alert(Language.CheckAuthNoAuthDesc);

            // A session that the server has ended: the order and report lists tell their
            // failed load.
            await Phone.SignIn(Phone.Staff, Phone.StaffPassword);
            using (var service = Phone.Api())
                await service.LogoutUserAsync(Phone.Ticket.RefreshToken);
            Phone.Start();
            await Phone.Tab<EmployeePage>();
            // Loading the lists then fails and shows the general list error alert.
            await Phone.Alert(Language.GetListDefaultError);
        }
    }
}
