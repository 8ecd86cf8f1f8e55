using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using HeadlessForms;
using Microsoft.Rest;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using RewardsApp.ViewModels.Account;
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
    /// requests, each list live; and members refused.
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
            var page = await Settled(await Phone.Tab<EmployeePage>());
            await Phone.Tap(page, tab);
            return page;
        }

        /// <summary>
        /// Waits until the console has appeared and loaded its four lists, as it does each time.
        /// </summary>
        private static async Task<EmployeePage> Settled(EmployeePage page)
        {
            await Phone.Until(() => Shell.Current.CurrentState.Location.OriginalString == "//EmployeePage"
                && new ViewModels.BaseViewModel[] { page.OrderViewModel, page.ReportViewModel, page.AuditViewModel, page.RealNameAuditViewModel }.All(list => list.IsBusy != true),
                "the console's lists");
            return page;
        }

        /// <summary>
        /// Leaves the console for the settings tab, so that it stops listening before the next
        /// start.
        /// </summary>
        private static async Task Leave()
        {
            if (Phone.Current is EmployeePage page)
                await Settled(page);
            await Phone.GoTo("//SettingPage");
            await Phone.OnPage<SettingPage>();
        }

        /// <summary>
        /// Waits for the row that shows this title and answers it.
        /// </summary>
        private static async Task<View> Row(Page page, string title)
        {
            Label label = null;
            await Phone.Until(() => (label = Phone.Visible(page).OfType<Label>().FirstOrDefault(l => l.Text == title)) != null, "row " + title);
            return (View)label.Parent;
        }

        /// <summary>
        /// What a row's line with this caption reads, the caption included; null when hidden.
        /// </summary>
        private static string Line(View row, string caption)
        {
            return Phone.Visible(row).OfType<Label>().Where(l => l.FormattedText?.Spans.FirstOrDefault()?.Text == caption)
                .Select(l => l.FormattedText.ToString()).FirstOrDefault();
        }

        private static bool Shows(View row, string button)
        {
            return Phone.Visible(row).OfType<Syncfusion.XForms.Buttons.SfButton>().Any(b => b.Text == button);
        }

        /// <summary>
        /// Scrolls a list to its end, where it asks for the next page.
        /// </summary>
        private static void ScrollToEnd(Page page, string lastTitle)
        {
            var list = ((Element)Phone.ByText(page, lastTitle)).Parent;
            while (!(list is Syncfusion.ListView.XForms.SfListView))
                list = list.Parent;
            Phone.Tap(Descendants(list).OfType<Label>().Single(l => l.Text == "Load more"));
        }

        private static System.Collections.Generic.IEnumerable<Element> Descendants(Element element)
        {
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));
        }

        private static string Unique(string text) => text + " " + Guid.NewGuid().ToString("N").Substring(0, 6);

        private static async Task<string> Token(string address)
        {
            using var service = new RewardsAPI(new DefaultCredentials()) { BaseUri = new Uri(Constants.BaseUri) };
            return (await service.AuthenticateAsync(new AuthBindingModel { Account = address, Password = Phone.Password })).Token;
        }

        /// <summary>
        /// A managed bounty published and audited, taken by a second member, and its trade opened
        /// by the publisher, which opens an order: the tokens of both members and the trade's id.
        /// </summary>
        private static async Task<(string Publisher, string Accepter, string TradeId)> ManagedTrade(string title)
        {
            var publisher = await Phone.Member();
            await Phone.SignIn(publisher);
            var bountyId = (await Phone.Publish(title, managed: true)).ToString();
            await Phone.Audit(new Guid(bountyId));
            var accepter = await Token(await Phone.Member());
            using (var service = Phone.Api(accepter))
                await service.AcceptBountyAsync(new BountyAcceptionBindingModel { BountyId = bountyId });
            using (var service = Phone.Api())
            {
                var taker = (await service.GetBountyAggregateAsync(bountyId)).Accepters.Single();
                await service.CreateTradeAsync(new TradeCreateBindingModel { BountyId = bountyId, AccepterId = taker.Id.ToString() });
                var trade = (await service.GetBountyAggregateAsync(bountyId)).Accepters.Single().TradeInfo.TradeId.ToString();
                return (Phone.Ticket.Token, accepter, trade);
            }
        }

        private static async Task Move(string token, string tradeId, string status)
        {
            using var service = Phone.Api(token);
            await service.ChangeTradeStatusAsync(new TradeStatusChangeBindingModel { TradeId = tradeId, NewStatus = status });
        }

        /// <summary>
        /// A new member signed in asks for the real-name check through the request page's view
        /// model, with a landscape and a portrait photo of the ID card.
        /// </summary>
        private static async Task<string> RequestRealName(string name)
        {
            var address = await Phone.Member();
            await Phone.SignIn(address);
            var request = DependencyResolver.Instance.GetInstance<RealNameAuthViewModel>();
            await request.CheckAuthTicket();
            request.RealName = name;
            request.SSN = "110101199003070011";
            request.Images.Add(new UploadImage { Content = Convert.ToBase64String(File.ReadAllBytes(Phone.Photo(64, 48))) });
            request.Images.Add(new UploadImage { Content = Convert.ToBase64String(File.ReadAllBytes(Phone.Photo(48, 64))) });
            var result = new TaskCompletionSource<string>();
            request.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(request.ErrorMessage))
                    result.TrySetResult(request.ErrorMessage);
            };
            request.AuthCommand.Execute(null);
            Assert.Equal(string.Empty, await result.Task);
            return address;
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
            await Phone.Until(() => badge.IsVisible, "unread notifications");
            return badge.Text;
        }

        [Fact]
        public async Task AuditListShowsNewBountiesLiveAndATapOpensTheAudit()
        {
            var publisher = await Phone.Member();
            await Phone.SignIn(publisher);
            var first = Unique("Lost cat");
            await Phone.Publish(first);

            var page = await OpenConsole(Language.Audit);
            try
            {
                var row = await Row(page, first);
                Assert.NotNull(Phone.ByText(row, "About " + first));
                await Phone.SignIn(publisher);
                var second = Unique("Lost dog");
                await Phone.Publish(second);
                row = await Row(page, second);
                var titles = Phone.Visible(page).OfType<Label>().Select(l => l.Text).ToList();
                Assert.True(titles.IndexOf(second) < titles.IndexOf(first));

                // The audit itself runs on the bounty's page, opened for the audit.
                Phone.Tap(row);
                Assert.Equal("audit", (await Phone.OnPage<DetailPage>()).Source);
            }
            finally
            {
                await Leave();
            }
        }

        [Fact]
        public async Task OrderOfAManagedTradeIsTakenAndFollowsTheTradeToItsEnd()
        {
            var title = Unique("Carry a sofa");
            var (publisher, accepter, tradeId) = await ManagedTrade(title);
            var page = await OpenConsole(Language.Order);
            try
            {
                var row = await Row(page, title);
                Assert.Equal(Language.OrderStatus + "Created", Line(row, Language.OrderStatus));
                Assert.False(Shows(row, Language.OrderTradeDetails));
                await Phone.Press(row, Language.IllHandle);

                await Phone.Until(() => Line(row, Language.OrderStatus) == Language.OrderStatus + "EmployeeAssigned", "order taken");
                Assert.Equal(Language.OrderHandleEmployee + "Staff", Line(row, Language.OrderHandleEmployee));
                Assert.False(Shows(row, Language.IllHandle));

                // The employee moves the trade on the trade's page; here through the client.
                await Move(accepter, tradeId, "Fullfilled");
                await Move(publisher, tradeId, "PaidToPlatform");
                await Move(await Phone.StaffToken(), tradeId, "PaidToAccepter");
                await Move(publisher, tradeId, "Finished");
                await Phone.Until(() => Line(row, Language.OrderStatus) == Language.OrderStatus + "Finished", "order finished");
                using (var service = Phone.Api(accepter))
                {
                    var trade = await service.GetTradeAggregateAsync(tradeId);
                    Assert.Equal("Finished", trade.Trade.Status);
                    Assert.Equal(120, trade.Accepter.Credit);
                }

                await Phone.Press(row, Language.OrderTradeDetails);
                Assert.Equal(tradeId, (await Phone.OnPage<TradePage>()).TradeId);
                await Phone.GoTo("..");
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
            var upheld = Unique("Fake prize");
            var upheldId = await Phone.Publish(upheld);
            var rejected = Unique("Walk a dog");
            var rejectedId = await Phone.Publish(rejected);
            var first = await Phone.Member();
            var second = await Phone.Member();
            using (var service = Phone.Api(await Token(first)))
                await service.ReportBountyAsync(new ReportBindingModel { BountyId = upheldId.ToString(), Content = "A scam" });

            var page = await OpenConsole(Language.EmployeeReport);
            try
            {
                var row = await Row(page, upheld);
                Assert.Equal(Language.ReportRecordContent + "A scam", Line(row, Language.ReportRecordContent));
                using (var service = Phone.Api(await Token(second)))
                    await service.ReportBountyAsync(new ReportBindingModel { BountyId = rejectedId.ToString(), Content = "Looks odd" });
                var other = await Row(page, rejected);

                await Phone.Press(row, Language.IllHandle);
                await Phone.Until(() => Line(row, Language.ReportStatus) == Language.ReportStatus + "EmployeeAssigned", "report taken");
                Assert.Equal(Language.ReportHandleEmployee + "Staff", Line(row, Language.ReportHandleEmployee));
                await Phone.Press(row, Language.ReportApprove);
                await Phone.Until(() => Line(row, Language.ReportStatus) == Language.ReportStatus + "Accepted", "report upheld");

                await Phone.Press(other, Language.IllHandle);
                await Phone.Press(other, Language.ReportReject);
                await Phone.Until(() => Line(other, Language.ReportStatus) == Language.ReportStatus + "Rejected", "report rejected");

                await Phone.Press(row, Language.ReportBountyDetails);
                await Phone.OnPage<DetailPage>();
            }
            finally
            {
                await Leave();
            }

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
            var first = Unique("Han Meimei");
            var second = Unique("Li Lei");
            var rejected = await RequestRealName(first);
            var page = await OpenConsole(Language.RealNameAudit);
            string passed;
            try
            {
                await Row(page, first);
                passed = await RequestRealName(second);
                await Phone.SignIn(Phone.Staff, Phone.StaffPassword);
                await Phone.Tap(page, second);

                var detail = await Phone.OnPage<RealNameAuditDetailPage>();
                Assert.NotNull(Phone.ByText(detail, second));
                Assert.NotNull(Phone.ByText(detail, "110101199003070011"));
                var width = Device.Info.ScaledScreenSize.Width;
                var heights = Phone.Visible(detail).OfType<Image>().Select(i => i.HeightRequest).ToList();
                Assert.Equal(2, heights.Count);
                Assert.Equal(width * 384 / 512, heights[0], 6);
                Assert.Equal(width * 683 / 512, heights[1], 6);
                await Phone.Press(detail, Language.AuditPass);
                await Phone.Alert(Language.RealNameActionSuccess);
                page = await Settled(await Phone.OnPage<EmployeePage>());

                await Phone.Tap(page, first);
                detail = await Phone.OnPage<RealNameAuditDetailPage>();
                await Phone.Press(detail, Language.AuditReject);
                await Settled(await Phone.OnPage<EmployeePage>());
                Assert.Single(HeadlessPlatform.Alerts, a => a.Contains(Language.RealNameActionSuccess));
                await Phone.Until(() => !Phone.Visible(page).OfType<Label>().Any(l => l.Text == first || l.Text == second), "requests done");
            }
            finally
            {
                await Leave();
            }

            Assert.Equal("1", await Unread(passed));
            Assert.Equal("Passed", Phone.Ticket.RealNameStatus);
            await Phone.Tap(await Phone.Tab<SettingPage>(), Language.RealNameAudit);
            await Phone.Alert(Language.RealNameAudited);

            Assert.Equal("1", await Unread(rejected));
            Assert.Equal("Rejected", Phone.Ticket.RealNameStatus);
            await Phone.Tap(await Phone.Tab<SettingPage>(), Language.RealNameAudit);
            await Phone.OnPage<RealNameAuthPage>();
        }

        [Fact]
        public async Task ListsLoadEightAtATimeAndTheNextPageAtTheirEnd()
        {
            await Phone.SignIn(await Phone.Member());
            var titles = Enumerable.Range(1, 9).Select(i => Unique("Page " + i)).ToList();
            var reporter = await Token(await Phone.Member());
            foreach (var title in titles)
            {
                var id = await Phone.Publish(title);
                using var service = Phone.Api(reporter);
                await service.ReportBountyAsync(new ReportBindingModel { BountyId = id.ToString(), Content = "Spam" });
            }

            var page = await OpenConsole(Language.Audit);
            try
            {
                foreach (var tab in new[] { Language.Audit, Language.EmployeeReport })
                {
                    await Phone.Tap(page, tab);
                    await Row(page, titles[1]);
                    Assert.DoesNotContain(Phone.Visible(page).OfType<Label>(), l => l.Text == titles[0]);
                    ScrollToEnd(page, titles[1]);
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
            var title = Unique("Paint a fence");
            var (publisher, _, tradeId) = await ManagedTrade(title);
            await Move(publisher, tradeId, "FaultedPublisher");
            var reported = Unique("Sell a phone");
            var reportedId = await Phone.Publish(reported);
            using (var service = Phone.Api(await Token(await Phone.Member())))
                await service.ReportBountyAsync(new ReportBindingModel { BountyId = reportedId.ToString(), Content = "Stolen" });
            using (var service = Phone.Api(await Phone.StaffToken()))
            {
                var report = (await service.GetReportsAsync(new GetReportsBindingModel { CurrentPage = 1, PageSize = 8 })).SearchResult.First(r => r.ReportedBountyTitle == reported);
                await service.AssignReportEmployeeAsync(new ReportAssignBindingModel { ReportId = report.Id.ToString() });
                await service.AcceptReportAsync(new ReportAcceptBindingModel { ReportId = report.Id.ToString() });
            }
            var name = Unique("Wang Fang");
            await RequestRealName(name);

            var page = await OpenConsole(Language.Order);
            try
            {
                var row = await Row(page, title);
                Assert.Equal(Language.OrderStatus + "Canceled", Line(row, Language.OrderStatus));
                await Phone.Press(row, Language.IllHandle);
                await Phone.Alert(Language.OrderAssignSelf403);

                await Phone.Tap(page, Language.EmployeeReport);
                row = await Row(page, reported);
                await Phone.Press(row, Language.ReportReject);
                await Phone.Alert(Language.ReportReject409);

                await Phone.Tap(page, Language.RealNameAudit);
                await Phone.Tap(page, name);
                var detail = await Phone.OnPage<RealNameAuditDetailPage>();
                using (var service = Phone.Api(await Phone.StaffToken()))
                {
                    var request = (await service.GetUnauditedRecordsAsync()).Single(r => r.RealName == name);
                    await service.AuditRealNameAuthAsync(new RealNameAuthAuditBindingModel { RealNameAuthId = new Guid(request.Id), IsAuthenticated = true });
                }
                await Phone.Press(detail, Language.AuditReject);
                await Phone.Alert(Language.RealNameActionError);
                Assert.Same(detail, Phone.Current);
                await Phone.GoTo("..");
            }
            finally
            {
                await Leave();
            }
        }

        [Fact]
        public async Task MembersAreRefusedTheConsolesRoutes()
        {
            await Phone.SignIn(await Phone.Member());
            var calls = new Func<RewardsAPI, Task>[]
            {
                service => service.FetchAuditBountiesAsync(1, 8),
                service => service.GetOrdersAsync(new GetOrdersBindingModel { Page = 1, Size = 8 }),
                service => service.AssignOrderEmployeeAsync(new OrderAssignBindingModel { OrderId = Guid.NewGuid().ToString() }),
                service => service.GetReportsAsync(new GetReportsBindingModel { CurrentPage = 1, PageSize = 8 }),
                service => service.AssignReportEmployeeAsync(new ReportAssignBindingModel { ReportId = Guid.NewGuid().ToString() }),
                service => service.AcceptReportAsync(new ReportAcceptBindingModel { ReportId = Guid.NewGuid().ToString() }),
                service => service.RejectReportAsync(new ReportRejectBindingModel { ReportId = Guid.NewGuid().ToString() }),
                service => service.GetUnauditedRecordsAsync(),
                service => service.AuditRealNameAuthAsync(new RealNameAuthAuditBindingModel { RealNameAuthId = Guid.NewGuid(), IsAuthenticated = true }),
            };
            foreach (var call in calls)
            {
                using var service = Phone.Api();
                var refused = await Assert.ThrowsAsync<HttpOperationException>(() => call(service));
                Assert.Equal(HttpStatusCode.Forbidden, refused.Response.StatusCode);
            }

            Preferences.Remove("AuthTicket");
            Phone.Start();
            await Phone.Tab<EmployeePage>();
            await Phone.Alert(Language.CheckAuthNoAuthDesc);
        }
    }
}
