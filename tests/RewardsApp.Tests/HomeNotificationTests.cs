/*
 * Drives the app end to end through Phone to check the home tab and the notifications page against
 * the in-process server. Each test signs in a member and creates bounties or a real-name request
 * through the app's client and view models. It then starts the app and polls until labels, the
 * badge and the server's stored notifications agree. The helpers find views by their exact text or
 * glyph, read notifications straight from the server, and wait on list order. Phone keeps a
 * running count of printed JOIN lines, so each Joined call waits for one join more than the last.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using RewardsApp.Views.Account;
using RewardsApp.Views.Bounty;
using RewardsApp.Views.Home;
using RewardsApp.Views.Notification;
using RewardsApp.Views.Setting;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RewardsApp.Tests
{
    /// <summary>
    /// The home tab's count, recent bounties and unread badge, and the notifications page.
    /// </summary>
    public class HomeNotificationTests
    {
        /// <summary>
        /// These texts are matched against a label's whole Text: Glyphs counts rows showing Unread
        /// or Read, and Delete is what SwipeDelete taps and what Visible looks for after a refused
        /// delete.
        /// </summary>
        private const string Unread = "\uf111";
        private const string Read = "\uf00c";
        private const string Delete = "\uE716";

        [Fact]
        public async Task HomeShowsTheOpenCountAndTheRecentBountiesWhichOpenTheirDetails()
        {
            // The member signs in first so Phone.Api can sign its call with the stored ticket. The
            // count is read before publishing so the expected value is relative to whatever the
            // shared server already holds: with 5 before, the label must read "7".
            await Phone.SignIn(await Phone.Member());
            int before;
            using (var service = Phone.Api())
                before = (await service.GetOverviewDataAsync()).Total.Value;
            var title = Phone.Unique("Lost cat");
            var first = await Phone.Publish(Phone.Unique("Walk dog"));
            var second = await Phone.Publish(title);
            // The expected rise of two assumes both audited bounties count as open.
            await Phone.Audit(first);
            await Phone.Audit(second);

            Phone.Start();
            var home = await Phone.OnPage<HomePage>();
            await Phone.Until(() => home.FindByName<Label>("totalAvailable").Text == (before + 2).ToString(), "the count of open bounties");
            // Shown also searches formatted text, so a label whose spans contain the title is
            // found.
            await Phone.Until(() => Shown(home, title) != null, "the recent bounty");
            var carousel = home.FindByName<CarouselView>("recentCarousel");
            // The position is noted first; any later change shows the carousel moves on its own,
            // with no tap.
            var position = carousel.Position;
            await Phone.Until(() => carousel.Position != position, "the carousel advancing");

            // The tap reaches the nearest tap recognizer at or above the label, and the detail
            // page must carry the id of the bounty titled title.
            await Phone.Tap(Shown(home, title));
            await OnDetailPage(second);
        }

        [Fact]
        public async Task BadgeCountsTheUnreadAndRisesLiveWhenAMemberAcceptsTheBounty()
        {
            await Phone.SignIn(await Phone.Member());
            var bounty = await Phone.Publish(Phone.Unique("Fix bike"));
            await Phone.Audit(bounty);
            // Waiting for both notifications on the server keeps the badge from being checked
            // before they exist.
            await StoredNotifications(2);

            Phone.Start();
            var home = await Phone.OnPage<HomePage>();
            // The accept below is made only after the home page has joined the member's group, so
            // the push that raises the badge to 3 has a listener.
            await Phone.Joined(Phone.Ticket.UserId);
            var badge = home.FindByName<Label>("unReadBadge");
            await Phone.Until(() => badge.IsVisible && badge.Text == "2", "two unread");

            // A second new member accepts with a token of their own, so the stored ticket stays
            // the publisher's.
            using (var service = Phone.Api(await Phone.Token(await Phone.Member())))
                await service.AcceptBountyAsync(new BountyAcceptionBindingModel { BountyId = bounty.ToString() });
            await Phone.Until(() => badge.Text == "3", "the badge rising live");
        }

        /// <summary>
        /// The stored ticket still says Auditing when the decision is among the notifications, so
        /// the home tab renews it and the new ticket carries the decision. The decision has no
        /// bounty: opening it only marks it read.
        /// </summary>
        [Fact]
        public async Task ARealNameDecisionRenewsTheTicketWhileItSaysAuditing()
        {
            await Phone.RequestRealName("Han Meimei");
            Phone.Start();
            await Phone.Tab<SettingPage>();
            Assert.Equal("Auditing", Phone.Ticket.RealNameStatus);
            // The old token is kept to show later that the home tab replaced the ticket, not just
            // its status.
            var token = Phone.Ticket.Token;

            using (var staff = Phone.Api(await Phone.StaffToken()))
            {
                // The staff list holds every unaudited request; matching the user id without
                // regard to case picks this member's.
                var request = (await staff.GetUnauditedRecordsAsync()).Single(r => string.Equals(r.UserId, Phone.Ticket.UserId, StringComparison.OrdinalIgnoreCase));
                await staff.AuditRealNameAuthAsync(new RealNameAuthAuditBindingModel { RealNameAuthId = Guid.Parse(request.Id), IsAuthenticated = true });
            }
            var home = await Phone.Tab<HomePage>();

            await Phone.Until(() => Phone.Ticket.RealNameStatus == "Passed", "the renewed ticket");
            Assert.NotEqual(token, Phone.Ticket.Token);
            await Phone.Until(() => home.FindByName<Label>("unReadBadge").Text == "1", "the decision counted");

            await Phone.Tap(home, Language.MessageHub);
            var notifications = await Phone.OnPage<NotificationPage>();
            await Phone.Tap(notifications, Language.NotificationRealNamePassed);
            // The check covers both sides: the server marks the notification read and the page
            // shows one Read glyph. Assert.Same then shows that the tap did not navigate.
            await Phone.Until(() => Stored().Single().IsRead == true && Glyphs(notifications, Read) == 1, "the decision read");
            Assert.Same(notifications, Phone.Current);
        }

        [Fact]
        public async Task NotificationsListNewestFirstAndAreOpenedMarkedReadAndDeleted()
        {
            await Phone.SignIn(await Phone.Member());
            var bounty = await Phone.Publish(Phone.Unique("Carry boxes"));
            await Phone.Audit(bounty);
            await StoredNotifications(2);
            Phone.Start();
            // Rows lists newest first, so the start notice sits above the audit pass.
            var page = await Notifications(await Phone.OnPage<HomePage>());
            await Rows(page, Language.NotificationBountyStarted, Language.NotificationAuditPass);

            // The accept arrives live and must appear at the top without reopening the page.
            using (var service = Phone.Api(await Phone.Token(await Phone.Member())))
                await service.AcceptBountyAsync(new BountyAcceptionBindingModel { BountyId = bounty.ToString() });
            await Rows(page, Language.NotificationBountyAccepted, Language.NotificationBountyStarted, Language.NotificationAuditPass);

            await Phone.Tap(page, Language.NotificationBountyAccepted);
            await OnDetailPage(bounty);
            // Only the tapped notification is checked here; the other two stay unread, as the
            // glyph counts after going back confirm.
            await Phone.Until(() => Stored().Single(n => n.NotificationType == "BountyAccepted").IsRead == true, "marked read");
            await Phone.GoTo("..");
            await Phone.OnPage<NotificationPage>();
            await Phone.Until(() => Glyphs(page, Read) == 1 && Glyphs(page, Unread) == 2, "one read");

            await Phone.Press(page, Language.MessageMarkAllAsRead);
            await Phone.Until(() => Glyphs(page, Unread) == 0 && Stored().All(n => n.IsRead == true), "all read");

            // Clearing must empty the server's store too, not just the list on the page.
            await Phone.Press(page, Language.MessageClear);
            await Phone.Until(() => page.FindByName<Label>("emptyLabel").IsVisible, "the empty list");
            Assert.Contains(Language.NotificationEmpty, page.FindByName<Label>("emptyLabel").FormattedText.ToString());
            Assert.False(page.FindByName<SfListView>("notificationList").IsVisible);
            Assert.Empty(Stored());
        }

        /// <summary>
        /// A swipe deletes one row, on the server first: when the server refuses, the row stays;
        /// deleting the last one shows the empty list.
        /// </summary>
        [Fact]
        public async Task SwipeDeletesOneRowOnlyOnceTheServerHasDeletedIt()
        {
            var address = await Phone.Member();
            await Phone.SignIn(address);
            await Phone.Audit(await Phone.Publish(Phone.Unique("Paint fence")));
            await StoredNotifications(2);
            Phone.Start();
            var page = await Notifications(await Phone.OnPage<HomePage>());
            await Rows(page, Language.NotificationBountyStarted, Language.NotificationAuditPass);

            // The refresh token is logged out on the server while the stored ticket stays, and the
            // test expects the delete to come back with MessageDeleteOneError.
            using (var service = Phone.Api())
                await service.LogoutUserAsync(Phone.Ticket.RefreshToken);
            // RunContinuationsAsynchronously keeps the awaiting test from resuming inside the
            // PropertyChanged handler on the main thread.
            var refused = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The handler is attached before the swipe so the error message cannot be raised
            // unseen.
            page.ViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(page.ViewModel.ErrorMessage))
                    refused.TrySetResult(page.ViewModel.ErrorMessage);
            };
            await SwipeDelete(page, Language.NotificationAuditPass);
            Assert.Equal(Language.MessageDeleteOneError, await refused.Task);
            await Rows(page, Language.NotificationBountyStarted, Language.NotificationAuditPass);
            // After the refusal the revealed delete view must be hidden again and both rows kept.
            Assert.False(Visible(page, Delete));

            // Signing in again stores a fresh ticket. The page is then reopened from home so it
            // works with that ticket, and Notifications waits for new joins.
            await Phone.SignIn(address);
            await Phone.GoTo("..");
            page = await Notifications(await Phone.OnPage<HomePage>());
            await Rows(page, Language.NotificationBountyStarted, Language.NotificationAuditPass);
            await SwipeDelete(page, Language.NotificationAuditPass);
            await Rows(page, Language.NotificationBountyStarted);
            // The server must hold only the remaining notification once the row has gone.
            Assert.Equal(new[] { "BountyStarted" }, Stored().Select(n => n.NotificationType));
            await SwipeDelete(page, Language.NotificationBountyStarted);
            await Phone.Until(() => page.FindByName<Label>("emptyLabel").IsVisible, "the empty list");
        }

        /// <summary>
        /// Without a session the page asks the user to log in and opens the log-in page.
        /// </summary>
        [Fact]
        public async Task NotificationsAskToLogInWithoutASession()
        {
            // With no stored ticket the app has no session when it starts.
            Preferences.Remove("AuthTicket");
            Phone.Start();
            await Phone.Tap(await Phone.OnPage<HomePage>(), Language.MessageHub);
            await Phone.Alert(Language.CheckAuthNoAuthDesc);
            await Phone.OnPage<SignInPage>();
        }

        /// <summary>
        /// Opens the notifications once the home page has loaded them and joined the member's
        /// group, as it does each time it appears, and waits until the page has joined it too.
        /// </summary>
        private static async Task<NotificationPage> Notifications(HomePage home)
        {
            // The first Joined is the home page's join and the second the notifications page's;
            // each needs one more printed JOIN than before.
            await Phone.Joined(Phone.Ticket.UserId);
            // Comparing with != true treats a null IsBusy as done.
            await Phone.Until(() => home.ViewModel.IsBusy != true, "the home page's notifications");
            await Phone.Tap(home, Language.MessageHub);
            var page = await Phone.OnPage<NotificationPage>();
            await Phone.Joined(Phone.Ticket.UserId);
            return page;
        }

        /// <summary>
        /// The label that shows this text, alone or within its formatted text.
        /// </summary>
        private static Label Shown(Element root, string text)
        {
            // Formatted text wins when set; a label with no text at all is skipped because null
            // never equals true.
            return Phone.Visible(root).OfType<Label>().FirstOrDefault(l => (l.FormattedText?.ToString() ?? l.Text)?.Contains(text) == true);
        }

        /// <summary>
        /// Unlike Shown, this and Glyphs need the whole Text to match exactly.
        /// </summary>
        private static bool Visible(Element root, string text) => Phone.Visible(root).OfType<Label>().Any(l => l.Text == text);

        private static int Glyphs(Element root, string glyph) => Phone.Visible(root).OfType<Label>().Count(l => l.Text == glyph);

        /// <summary>
        /// Waits until the list shows these notification texts, in this order.
        /// </summary>
        private static async Task Rows(Page page, params string[] messages)
        {
            // Only these three notification texts are kept from the visible labels, so other
            // labels cannot disturb the order. SequenceEqual demands the same order and count, so
            // a lingering extra row keeps the wait going.
            var all = new[] { Language.NotificationBountyAccepted, Language.NotificationBountyStarted, Language.NotificationAuditPass };
            await Phone.Until(() => Phone.Visible(page).OfType<Label>().Select(l => l.Text).Where(all.Contains).SequenceEqual(messages), string.Join(", ", messages));
        }

        /// <summary>
        /// Swipes the row that shows this text, then taps the delete view it reveals.
        /// </summary>
        private static async Task SwipeDelete(Page page, string message)
        {
            var row = (View)Phone.ByText(page, message);
            // The text sits on a label inside the row; climbing parents finds the view that holds
            // the swipe recognizer.
            while (!row.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any())
                row = (View)row.Parent;
            // A left swipe, sent on the main thread, reveals the row's delete view, which the tap
            // below then takes.
            Phone.OnMain(() => row.GestureRecognizers.OfType<SwipeGestureRecognizer>().Single().SendSwiped(row, SwipeDirection.Left));
            await Phone.Tap(page, Delete);
        }

        /// <summary>
        /// The signed-in member's notifications as the server keeps them.
        /// </summary>
        private static System.Collections.Generic.IList<NotificationTransferModel> Stored()
        {
            using var service = Phone.Api();
            // This blocks on purpose. Stored is called inside Until's condition on the main
            // thread, where Until has cleared the synchronization context so the call does not
            // wait on the main queue.
            return service.GetNotificationsAsync().GetAwaiter().GetResult();
        }

        private static Task StoredNotifications(int count) => Phone.Until(() => Stored().Count == count, count + " notifications");

        /// <summary>
        /// Waits for the bounty's page opened with this bounty.
        /// </summary>
        private static async Task OnDetailPage(Guid bountyId)
        {
            var page = await Phone.OnPage<DetailPage>();
            // The page keeps the id as a string, so the Guid is compared in its default string
            // form.
            Assert.Equal(bountyId.ToString(), page.BountyId);
        }
    }
}
