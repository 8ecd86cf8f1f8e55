/*
 * Drives a bounty's detail page and the pages it opens (takers, comments, report) against a live
 * server. The helpers build each starting state through the client. Published has a new member
 * publish and, unless told otherwise, has the staff audit. Taker signs in a second member who
 * accepts through the API. Detail signs in the viewer, restarts the app and routes to the bounty
 * by id and an optional src, waiting until that bounty has loaded. Because the helpers sign in
 * their own accounts, the order of calls decides whose session the next steps start from. Tests
 * that compare viewers therefore call Detail again.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using RewardsApp.Views.Bounty;
using RewardsApp.Views.Home;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xunit;

namespace RewardsApp.Tests
{
    /// <summary>
    /// A bounty's pages: the detail with its audit and acceptance, the takers, comments, report.
    /// </summary>
    public class DetailTests
    {
        /// <summary>
        /// A new member publishes a bounty, which the employee passes unless told otherwise.
        /// </summary>
        private static async Task<(string Publisher, Guid Id)> Published(bool audited = true, bool targetMany = false, string photo = null)
        {
            // Every call makes a new member, so tests never share bounties or roles.
            var publisher = await Phone.Member();
            await Phone.SignIn(publisher);
            var id = await Phone.Publish(Phone.Unique("Bounty"), targetMany: targetMany, photo: photo);
            // An unaudited bounty stays in the created state. The detail and audit tests below
            // show that an audit moves it to waiting.
            if (audited)
                await Phone.Audit(id);
            return (publisher, id);
        }

        /// <summary>
        /// A new member who has accepted the bounty through the app's client.
        /// </summary>
        private static async Task<string> Taker(Guid id)
        {
            var taker = await Phone.Member();
            await Phone.SignIn(taker);
            using var service = Phone.Api();
            // Acceptance goes straight through the client, so the confirmation and fingerprint
            // steps the page asks for are skipped.
            await service.AcceptBountyAsync(new BountyAcceptionBindingModel(id.ToString()));
            return taker;
        }

        /// <summary>
        /// Signs in, starts the app and opens the bounty from the home tab, as a search result or
        /// the employee's queue does; waits until it has loaded.
        /// </summary>
        private static async Task<DetailPage> Detail(string address, Guid id, string src = null, string password = Phone.Password)
        {
            // The default password fits members. The staff passes its own.
            await Phone.SignIn(address, password);
            Phone.Start();
            await Phone.OnPage<HomePage>();
            // The src part is added only when given. The audit tests pass "audit" for an opening
            // from the employee's queue.
            await Phone.GoTo($"DetailPage?id={id}" + (src == null ? "" : "&src=" + src));
            var page = await Phone.OnPage<DetailPage>();
            // Both conditions are needed. A matching id alone could be read before loading ends,
            // and a finished load alone could belong to another bounty.
            await Phone.Until(() => page.DetailViewModel.BountyInfo?.Id == id && page.DetailViewModel.IsBusy == false, "bounty " + id);
            return page;
        }

        /// <summary>
        /// Opens the bounty again in the running app.
        /// </summary>
        private static async Task<DetailPage> Reopen(Guid id, string src)
        {
            // There is no sign-in and no restart, so the current session and navigation stay as
            // they are.
            await Phone.GoTo($"DetailPage?id={id}&src={src}");
            var page = await Phone.OnPage<DetailPage>();
            await Phone.Until(() => page.DetailViewModel.BountyInfo?.Id == id && page.DetailViewModel.IsBusy == false, "bounty " + id);
            return page;
        }

        /// <summary>
        /// Opens the takers of the bounty shown on the detail page.
        /// </summary>
        private static async Task<AcceptersPage> Accepters(DetailPage detail)
        {
            await Phone.Press(detail, Language.ViewAccepters);
            var page = await Phone.OnPage<AcceptersPage>();
            // The tests that use this page wait for live changes afterwards, so the page's
            // connection is awaited first.
            await Phone.Connected(page);
            // Any keeps the wait going while the list is still empty after a load.
            await Phone.Until(() => page.AcceptersViewModel.IsBusy == false && page.AcceptersViewModel.BountyAccepters.Any(), "the takers");
            return page;
        }

        /// <summary>
        /// Taps the detail page's toolbar item that fits.
        /// </summary>
        private static async Task Toolbar(DetailPage page, Func<ToolbarItem, bool> fits)
        {
            ToolbarItem item = null;
            // The match is assigned inside the condition so it can be used after the wait. Toolbar
            // items may appear only after the page loads.
            await Phone.Until(() => (item = page.ToolbarItems.FirstOrDefault(fits)) != null, "the toolbar item");
            // Activate is raised on the main thread, as a tap would raise it.
            Phone.OnMain(() => ((IMenuItemController)item).Activate());
        }

        /// <summary>
        /// Presses the send button of the comment input.
        /// </summary>
        private static Task Send(CommentsPage page) => Phone.Tap(Phone.Visible(page).OfType<SfButton>().Single());

        /// <summary>
        /// The comments item is recognised by the glyph of its font icon, not by any text.
        /// </summary>
        private static bool CommentsItem(ToolbarItem item) => item.IconImageSource is FontImageSource icon && icon.Glyph == "\uE73B";

        private static bool ReportItem(ToolbarItem item) => item.Text == Language.ToolbarItemReport;

        private static bool Shows(Element root, string text)
        {
            // The && operators bind tighter than ||, so the check is a button with this text or a
            // label with this text. A label whose Text is null is compared by its formatted text
            // instead.
            return Phone.Visible(root).Any(v => v is SfButton button && button.Text == text || v is Label label && (label.Text ?? label.FormattedText?.ToString()) == text);
        }

        /// <summary>
        /// The detail page shows its states in named editors, so their text is what the tests
        /// compare.
        /// </summary>
        private static string State(DetailPage page, string editor) => page.FindByName<Editor>(editor).Text;

        [Fact]
        public async Task DetailShowsTheBountyAndItsCachedPictureAndFollowsItsStart()
        {
            // A 64 by 48 photo is attached. Its height-to-width ratio of 48/64 equals the 384/512
            // used for the picture height below.
            var (publisher, id) = await Published(audited: false, photo: Phone.Photo(64, 48));
            var page = await Detail(publisher, id);

            Assert.True(Shows(page, page.DetailViewModel.BountyInfo.Title));
            // No amount or category is passed to Publish, and the page must show ￥20 and the tasks
            // category.
            Assert.True(Shows(page, "￥20"));
            Assert.True(Shows(page, Language.BountyTypeTasks));
            // The publisher's name is shown as the part of the address before the at sign.
            Assert.True(Shows(page, publisher.Split('@')[0]));
            Assert.Equal(Language.BountyStatusCreated, State(page, "BountyStateEditor"));
            Assert.Equal(Language.MyBountyAuditOngoing, State(page, "BountyAuditStateEditor"));
            Image picture = null;
            await Phone.Until(() => (picture = Phone.Visible(page.FindByName<View>("ImageList")).OfType<Image>().SingleOrDefault()) != null, "the picture");
            // The height follows screen width times 384/512. On a 360-wide screen that is 270,
            // compared to six decimal places.
            Assert.Equal(Device.Info.ScaledScreenSize.Width * 384 / 512, picture.HeightRequest, 6);
            var cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), id.ToString());
            // The picture is cached under local application data, in a folder named by the bounty
            // id, as the id plus "-0.JPEG".
            Assert.True(File.Exists(Path.Combine(cache, id + "-0.JPEG")));
            // The cache folder is deleted so no files from this run stay behind.
            Directory.Delete(cache, true);

            await Phone.Audit(id);
            // The audit is made through the client while the page is open, and the page must
            // follow it without being reopened.
            await Phone.Until(() => State(page, "BountyStateEditor") == Language.BountyStatusWaiting, "the bounty to start");
            Assert.Equal(Language.MyBountyAuditPassed, State(page, "BountyAuditStateEditor"));
            Assert.Equal(Color.DodgerBlue, page.FindByName<Editor>("BountyStateEditor").TextColor);
            // The viewer is the publisher, so the apply button must not appear even once the
            // bounty is waiting.
            Assert.False(Shows(page, Language.ApplyBounty));
        }

        [Fact]
        public async Task EmployeeAuditsTheBountyAfterTheConfirmAndGoesBack()
        {
            var (_, id) = await Published(audited: false);
            // The bounty is opened with src "audit" by the staff, who must not be offered to
            // apply.
            var page = await Detail(Phone.Staff, id, "audit", Phone.StaffPassword);
            Assert.False(Shows(page, Language.ApplyBounty));

            await Phone.Press(page, Language.AuditPass);
            // The audit happens only after this confirmation alert. The page then returns home,
            // and the server then reports the waiting status.
            await Phone.Alert(Language.AuditPassConfirmationContent);
            await Phone.OnPage<HomePage>();
            using var service = Phone.Api();
            Assert.Equal("waiting", (await service.GetBountyAggregateAsync(id.ToString())).Bounty.Status);
        }

        [Fact]
        public async Task EmployeeRejectsTheBountyAndAnotherAuditOfItIsRefused()
        {
            var (_, id) = await Published(audited: false);
            var page = await Detail(Phone.Staff, id, "audit", Phone.StaffPassword);
            await Phone.Press(page, Language.AuditReject);
            await Phone.Alert(Language.AuditRejectConfirmationContent);
            // Rejecting also leaves for home, yet the status checked below is still created.
            await Phone.OnPage<HomePage>();

            page = await Reopen(id, "audit");
            await Phone.Press(page, Language.AuditPass);
            // A second audit of a rejected bounty is refused with the 409 alert, and the detail
            // page stays open.
            await Phone.Alert(Language.AuditPass409);
            Assert.Same(page, Phone.Current);
            using var service = Phone.Api();
            Assert.Equal("created", (await service.GetBountyAggregateAsync(id.ToString())).Bounty.Status);
        }

        [Fact]
        public async Task MemberAcceptsAfterTheConfirmAndFingerprintAndThePageFollows()
        {
            var (_, id) = await Published();
            var page = await Detail(await Phone.Member(), id);
            // A member who has not accepted is not offered the takers list.
            Assert.False(Shows(page, Language.ViewAccepters));

            await Phone.Press(page, Language.ApplyBounty);
            await Phone.Alert(Language.BountyAcceptConfirmContent);
            // All three changes must appear on the same page: the takers button, no apply button,
            // and the accepted state.
            await Phone.Until(() => Shows(page, Language.ViewAccepters) && !Shows(page, Language.ApplyBounty) && State(page, "BountyStateEditor") == Language.BountyStatusAccepted, "the accepted bounty");
            Assert.Equal(Color.OrangeRed, page.FindByName<Editor>("BountyStateEditor").TextColor);
        }

        [Fact]
        public async Task AcceptNeedsTheFingerprintIsNotOfferedOnOnesOwnBountyAndTakesOneTakerOnly()
        {
            var (publisher, id) = await Published();
            // One taker has accepted before anyone views the page.
            await Taker(id);
            var page = await Detail(publisher, id);
            // The publisher never sees apply, but does see the takers once someone has accepted.
            Assert.False(Shows(page, Language.ApplyBounty));
            Assert.True(Shows(page, Language.ViewAccepters));

            page = await Detail(await Phone.Member(), id);
            // With REWARDS_FINGERPRINT set to deny the fingerprint step gives the cancelled alert.
            // With it set to absent it gives the failed alert. Neither request reaches acceptance.
            Environment.SetEnvironmentVariable("REWARDS_FINGERPRINT", "deny");
            await Phone.Press(page, Language.ApplyBounty);
            await Phone.Alert(Language.BiometricAuthCancelledDesc);
            Environment.SetEnvironmentVariable("REWARDS_FINGERPRINT", "absent");
            await Phone.Press(page, Language.ApplyBounty);
            await Phone.Alert(Language.BiometricAuthFailedDesc);
            // Setting the variable to null removes it. The check then passes, and the server
            // refuses with the 423 alert because the bounty already has its one taker.
            Environment.SetEnvironmentVariable("REWARDS_FINGERPRINT", null);
            await Phone.Press(page, Language.ApplyBounty);
            await Phone.Alert(Language.AcceptBounty423);
            // After the refusal the apply button is still offered.
            Assert.True(Shows(page, Language.ApplyBounty));
        }

        [Fact]
        public async Task PublisherStartsATradeWithATakerAndTheListFollows()
        {
            var (publisher, id) = await Published();
            var taker = await Taker(id);
            var page = await Accepters(await Detail(publisher, id));
            // The taker is listed by the part of the address before the at sign.
            Assert.True(Shows(page, taker.Split('@')[0]));
            Assert.False(Shows(page, Language.ViewTrade));

            await Phone.Press(page, Language.StartTrade);
            await Phone.Alert(Language.StartTradeConfirmationContent);
            await Phone.Until(() => Shows(page, Language.ViewTrade), "the trade");
            // The status line reads the caption joined to the created trade status.
            Assert.True(Shows(page, Language.CurrentTradeStatus + Language.TradeStatusCreated));
            // Once a trade has started, neither starting another trade nor turning the taker down
            // is offered.
            Assert.False(Shows(page, Language.StartTrade));
            Assert.False(Shows(page, Language.RejectAccepter));

            await Phone.Press(page, Language.ViewTrade);
            await Phone.OnPage<RewardsApp.Views.Trade.TradePage>();
        }

        [Fact]
        public async Task PublisherTurnsATakerDownAndTheListFollows()
        {
            // The default bounty takes a single taker, as the 423 refusal above shows. targetMany
            // lets a second taker accept later in this test.
            var (publisher, id) = await Published(targetMany: true);
            await Taker(id);
            var page = await Accepters(await Detail(publisher, id));
            Assert.False(Shows(page, Language.Rejected));

            await Phone.Press(page, Language.RejectAccepter);
            await Phone.Alert(Language.RejectAcceptionConfirmationContent);
            await Phone.Until(() => Shows(page, Language.Rejected), "the turned down taker");
            // A turned-down taker can no longer get a trade.
            Assert.False(Shows(page, Language.StartTrade));

            // After a dropped connection the page joins the bounty's group again and follows a
            // second taker who comes and goes.
            await Phone.Drop(page, id.ToString());
            // The new taker's acceptance and withdrawal are both made through the client. The page
            // must show the withdrawal only through its renewed connection.
            await Taker(id);
            using (var service = Phone.Api())
                await service.CancelAcceptionAsync(new CancelAcceptionBindingModel { BountyId = id.ToString() });
            await Phone.Until(() => Shows(page, Language.Abandoned), "the second taker gone");
        }

        [Fact]
        public async Task TakerWithdrawsAndTheListFollows()
        {
            var (_, id) = await Published();
            var taker = await Taker(id);
            // The taker opens the list of takers on their own bounty page.
            var page = await Accepters(await Detail(taker, id));
            // Starting a trade is not offered to a taker.
            Assert.False(Shows(page, Language.StartTrade));

            await Phone.Press(page, Language.AbandonAcception);
            await Phone.Alert(Language.CancelAcceptionConfirmationContent);
            await Phone.Until(() => Shows(page, Language.Abandoned), "the withdrawn taker");
            // After withdrawing, the taker is not offered to withdraw again.
            Assert.False(Shows(page, Language.AbandonAcception));
        }

        [Fact]
        public async Task CommentsReadNewestFirstByDayAndAPostedOneArrivesLive()
        {
            var (_, id) = await Published();
            using (var service = Phone.Api())
            {
                // Both comments are posted through the client before the viewer opens the bounty,
                // so they come from the initial load.
                await service.PostCommentAsync(new BountyPostCommentBindingModel { BountyId = id.ToString(), Comment = "first" });
                await service.PostCommentAsync(new BountyPostCommentBindingModel { BountyId = id.ToString(), Comment = "second" });
            }
            var detail = await Detail(await Phone.Member(), id);
            await Toolbar(detail, CommentsItem);
            var page = await Phone.OnPage<CommentsPage>();
            await Phone.Connected(page);
            // Only the known comment texts are kept, so day headers and names are not counted. The
            // order is the order in which the labels are visible.
            string[] comments() => Phone.Visible(page).OfType<Label>().Select(l => l.Text).Where(t => t == "first" || t == "second" || t == "third").ToArray();
            await Phone.Until(() => comments().Length == 2, "the comments");
            Assert.Equal(new[] { "second", "first" }, comments());
            // Both comments were posted during the run, so they fall under the Today header.
            Assert.True(Shows(page, Language.Today));

            await Phone.Type(page, Language.CommentPlaceholder, "third");
            await Send(page);
            await Phone.Until(() => comments().Length == 3, "the posted comment");
            Assert.Equal(new[] { "third", "second", "first" }, comments());
            // The input is cleared to null once the comment has been sent.
            Assert.Null(page.CommentsViewModel.NewComment);

            // After a dropped connection the page joins the bounty's group again and hears the
            // next comment.
            await Phone.Drop(page, id.ToString());
            using (var service = Phone.Api())
                await service.PostCommentAsync(new BountyPostCommentBindingModel { BountyId = id.ToString(), Comment = "fourth" });
            // The fourth comment is posted through the client, so it can reach the page only over
            // the rejoined connection.
            await Phone.Until(() => Phone.Visible(page).OfType<Label>().Any(l => l.Text == "fourth"), "a comment after the reconnection");
        }

        [Fact]
        public async Task CommentMustHaveTextAndAtMost1024Characters()
        {
            var (_, id) = await Published();
            var detail = await Detail(await Phone.Member(), id);
            await Toolbar(detail, CommentsItem);
            var page = await Phone.OnPage<CommentsPage>();
            await Phone.Connected(page);

            // Sending with no text gives the content error.
            await Send(page);
            await Phone.Alert(Language.CommentContentError);
            // 1025 characters is one past the 1024 limit. It is refused with the general posting
            // error, and no comment is added.
            await Phone.Type(page, Language.CommentPlaceholder, new string('x', 1025));
            await Send(page);
            await Phone.Alert(Language.PostCommentDefaultError);
            Assert.Empty(page.CommentsViewModel.BountyComments);
        }

        /// <summary>
        /// The publisher is not offered the report; a member must give a reason, and a second
        /// report of the same bounty is refused.
        /// </summary>
        [Fact]
        public async Task MemberReportsTheBountyAndThePageCloses()
        {
            var (publisher, id) = await Published();
            var detail = await Detail(publisher, id);
            // The comments item shows that the toolbar has been built. Without this wait,
            // DoesNotContain could pass on an empty toolbar.
            await Phone.Until(() => detail.ToolbarItems.Any(CommentsItem), "the toolbar");
            Assert.DoesNotContain(detail.ToolbarItems, ReportItem);

            detail = await Detail(await Phone.Member(), id);
            await Toolbar(detail, ReportItem);
            var page = await Phone.OnPage<ReportPage>();
            await Phone.Connected(page);
            await Phone.Press(page, Language.Report);
            // Pressing report without a reason gives the cannot-execute alert.
            await Phone.Alert(Language.ReportCannotExecute);
            await Phone.Type(page, Language.ReportContentPlaceholder, "Looks like a scam");
            await Phone.Press(page, Language.Report);
            await Phone.Alert(Language.ReportSuccess);
            // After success the report page closes back to the same detail instance.
            Assert.Same(detail, await Phone.OnPage<DetailPage>());

            await Toolbar(detail, ReportItem);
            page = await Phone.OnPage<ReportPage>();
            await Phone.Connected(page);
            await Phone.Type(page, Language.ReportContentPlaceholder, "Still a scam");
            await Phone.Press(page, Language.Report);
            // The second report of the same bounty by the same member is refused with 409, and the
            // report page stays open.
            await Phone.Alert(Language.Report409);
            Assert.Same(page, Phone.Current);
        }
    }
}
