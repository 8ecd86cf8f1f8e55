/*
 * Tests the trade page and its private chat through the Phone helpers, against the trades that
 * Phone.Trade creates. Each test starts the app and creates a trade. Open then shows that trade's
 * page as a chosen user: it starts from the settings tab, signs in if an address is given, routes
 * with the id and waits for the page to join the trade's group. Checks read the visible StepView
 * and SfButton controls and compare them, in order, with strings built from Language resources and
 * StepStatus. They wait through Phone.Until, so moves made elsewhere through the API have time to
 * reach the open page. A managed trade first needs TakeOrder, run with the staff token, before its
 * parties act.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using HeadlessForms;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using RewardsApp.Views.Setting;
using RewardsApp.Views.Trade;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ProgressBar;
using Xamarin.Forms;
using Xunit;

namespace RewardsApp.Tests
{
    /// <summary>
    /// The trade page (free and managed trades) and its private chat.
    /// </summary>
    public class TradeTests
    {
        /// <summary>
        /// The employee takes the order of a managed trade.
        /// </summary>
        private static async Task TakeOrder(Guid tradeId)
        {
            // The client is disposed when the method returns, because of the using declaration.
            using var service = Phone.Api(await Phone.StaffToken());
            // Only one query with Size 100 is made. Single fails the test if the trade's order is
            // missing from that result or appears more than once.
            var order = (await service.GetOrdersAsync(new GetOrdersBindingModel { Size = 100 })).SearchResult.Single(o => o.TradeId == tradeId);
            // The assignment takes the order's own id, not the trade id, so the lookup above must
            // come first.
            await service.AssignOrderEmployeeAsync(new OrderAssignBindingModel { OrderId = order.Id.ToString() });
        }

        /// <summary>
        /// Signs in (when an address is given) and opens the trade from a tab, as a link to it does;
        /// waits until the page has joined the trade's group for its live reloads.
        /// </summary>
        private static async Task<TradePage> Open(Guid tradeId, string address = null, string password = Phone.Password)
        {
            // Each call starts from the settings tab, so a test can call Open several times in a
            // row and switch users between calls.
            await Phone.Tab<SettingPage>();
            // Without an address the page opens under whoever is already signed in. The tests that
            // do this see the publisher's actions.
            if (address != null)
                await Phone.SignIn(address, password);
            await Phone.GoTo($"TradePage?id={tradeId}");
            var page = await Phone.OnPage<TradePage>();
            // Waiting for the join before returning lets moves made after Open returns reach this
            // page's live reload.
            await Phone.Joined(tradeId.ToString());
            return page;
        }

        /// <summary>
        /// The steps the page shows, as "status title".
        /// </summary>
        private static string[] Steps(Page page)
        {
            // When PrimaryFormattedText is null, the title interpolates as empty, which leaves
            // only the status and a trailing space.
            return Phone.Visible(page).OfType<StepView>().Select(s => $"{s.Status} {s.PrimaryFormattedText?.Spans[0].Text}").ToArray();
        }

        /// <summary>
        /// Button texts in the order they are shown. A page with no visible buttons gives an empty
        /// array, which is what ShowsActions with no arguments expects.
        /// </summary>
        private static string[] Actions(Page page)
        {
            return Phone.Visible(page).OfType<SfButton>().Select(b => b.Text).ToArray();
        }

        private static async Task ShowsSteps(Page page, params string[] steps)
        {
            // Waits until the shown steps match in both order and length. The joined text names
            // what was awaited.
            await Phone.Until(() => Steps(page).SequenceEqual(steps), "steps " + string.Join(", ", steps));
        }

        private static async Task ShowsActions(Page page, params string[] actions)
        {
            await Phone.Until(() => Actions(page).SequenceEqual(actions), "actions " + string.Join(", ", actions));
        }

        /// <summary>
        /// For "a@b" this gives "a". An address without '@' comes back whole.
        /// </summary>
        private static string Name(string address) => address.Split('@')[0];

        /// <summary>
        /// Done, Now and Later build the same "status title" form as Steps, so expected and shown
        /// lines compare as plain strings.
        /// </summary>
        private static string Done(string title) => $"{StepStatus.Completed} {title}";

        private static string Now(string title) => $"{StepStatus.InProgress} {title}";

        private static string Later(string title) => $"{StepStatus.NotStarted} {title}";

        [Fact]
        public async Task TradePageShowsThePartiesTheStepsAndTheRoleActionsAndReloadsLive()
        {
            Phone.Start();
            var (publisher, accepter, tradeId) = await Phone.Trade("Walk the dog");

            // Opened without signing in, so the page shows the session that Trade left.
            var page = await Open(tradeId);
            // A new free trade shows four steps: creation done, fulfilment in progress, the last
            // two not started.
            await ShowsSteps(page, Done(Language.TradeStatusFreeCreatedTitle), Now(Language.TradeStatusFreeFulfilledTitle),
                Later(Language.TradeStatusFreePaidTitle), Later(Language.TradeStatusFreeSuccessTitle));
            await ShowsActions(page, Language.TradeStatusFreeActionCancel);
            // ByText is called only for its check; its result is unused.
            foreach (var text in new[] { Name(publisher), Name(accepter), "￥20" })
                Phone.ByText(page, text);
            // Exactly two labels must carry this text.
            Assert.Equal(2, Phone.Visible(page).OfType<Label>().Count(l => l.Text == "信用分：100"));

            // The taker marks the job done elsewhere; the open page follows.
            var accepterToken = await Phone.Token(accepter);
            // The move goes through the API with the taker's token. The page stays open and must
            // update without being reopened.
            await Phone.Move(accepterToken, tradeId, "Fullfilled");
            await ShowsSteps(page, Done(Language.TradeStatusFreeCreatedTitle), Done(Language.TradeStatusFreeFulfilledTitle),
                Now(Language.TradeStatusFreePaidTitle), Later(Language.TradeStatusFreeSuccessTitle));
            // Once the job is done, Pay shows before Cancel.
            await ShowsActions(page, Language.TradeStatusFreeActionPay, Language.TradeStatusFreeActionCancel);
        }

        [Fact]
        public async Task FreeTradeIsTakenToFinishedByItsPartiesInTurn()
        {
            Phone.Start();
            var (publisher, accepter, tradeId) = await Phone.Trade("Paint the fence");

            var page = await Open(tradeId, accepter);
            await ShowsActions(page, Language.TradeStatusFreeActionFulfill, Language.TradeStatusFreeActionCancel);
            await Phone.Press(page, Language.TradeStatusFreeActionFulfill);
            // The fulfil action asks for confirmation before the move is made.
            await Phone.Alert(Language.ChangeTradeStatusConfirmationContent);
            await ShowsSteps(page, Done(Language.TradeStatusFreeCreatedTitle), Done(Language.TradeStatusFreeFulfilledTitle),
                Now(Language.TradeStatusFreePaidTitle), Later(Language.TradeStatusFreeSuccessTitle));
            // After fulfilling, the taker's only action left is Cancel.
            await ShowsActions(page, Language.TradeStatusFreeActionCancel);

            page = await Open(tradeId, publisher);
            // Paying is pressed without waiting for a confirmation alert.
            await Phone.Press(page, Language.TradeStatusFreeActionPay);
            await ShowsSteps(page, Done(Language.TradeStatusFreeCreatedTitle), Done(Language.TradeStatusFreeFulfilledTitle),
                Done(Language.TradeStatusFreePaidTitle), Now(Language.TradeStatusFreeSuccessTitle));
            // After payment, Finish is the only action and Cancel is gone.
            await ShowsActions(page, Language.TradeStatusFreeActionFinish);

            page = await Open(tradeId, accepter);
            await Phone.Press(page, Language.TradeStatusFreeActionFinish);
            await ShowsSteps(page, Done(Language.TradeStatusFreeCreatedTitle), Done(Language.TradeStatusFreeFulfilledTitle),
                Done(Language.TradeStatusFreePaidTitle), Done(Language.TradeStatusFreeSuccessTitle));
            await ShowsActions(page);
            // A finished trade has no toolbar items, so the chat button that OpenChat taps is gone
            // too.
            Assert.Empty(page.ToolbarItems);
        }

        [Fact]
        public async Task ManagedTradeGoesThroughThePlatformWithItsEmployee()
        {
            Phone.Start();
            var (publisher, accepter, tradeId) = await Phone.Trade("Fix the roof", managed: true);
            // The order must be taken before either party acts on a managed trade.
            await TakeOrder(tradeId);
            // Append returns new sequences, so this shared prefix stays unchanged and is reused
            // further down.
            var fulfilled = new[] { Done(Language.TradeStatusManagedCreatedTitle), Done(Language.TradeStatusManagedFulfilledTitle) };

            var page = await Open(tradeId, accepter);
            await Phone.Press(page, Language.TradeStatusManagedActionFulfill);
            await ShowsActions(page, Language.TradeStatusManagedActionCancel);

            page = await Open(tradeId, publisher);
            await Phone.Press(page, Language.TradeStatusManagedActionPayToPlatform);
            await ShowsActions(page, Language.TradeStatusManagedActionCancel);

            // The employee signs in with the staff password, not the parties' shared default.
            page = await Open(tradeId, Phone.Staff, Phone.StaffPassword);
            await ShowsSteps(page, fulfilled.Append(Done(Language.TradeStatusManagedPaidToPlatformTitle))
                .Append(Now(Language.TradeStatusManagedPaidToAccepterTitle)).Append(Later(Language.TradeStatusManagedSuccessTitle)).ToArray());
            await Phone.Press(page, Language.TradeStatusManagedActionPayToAccepter);
            // Once the employee has paid the taker, the employee has no actions left.
            await ShowsActions(page);

            page = await Open(tradeId, publisher);
            await Phone.Press(page, Language.TradeStatusManagedActionFinish);
            await ShowsSteps(page, fulfilled.Append(Done(Language.TradeStatusManagedPaidToPlatformTitle))
                .Append(Done(Language.TradeStatusManagedPaidToAccepterTitle)).Append(Done(Language.TradeStatusManagedSuccessTitle)).ToArray());
            await ShowsActions(page);
        }

        [Fact]
        public async Task PrivateChatShowsTheHistoryByDayNewestFirstAndNewMessagesLive()
        {
            Phone.Start();
            var (publisher, accepter, tradeId) = await Phone.Trade("Carry the boxes");

            var page = await Open(tradeId);
            // Waiting for the actions shows the trade has loaded before the chat is opened.
            await ShowsActions(page, Language.TradeStatusFreeActionCancel);
            var chat = await OpenChat(page);
            Phone.ByText(chat, "Carry the boxes");
            await Phone.Type(chat, Language.TradePrivateChatPlaceholder, "When do you come?");
            // Taps the control whose text is this glyph, which sends the typed message.
            await Phone.Tap(chat, "\uE71F");
            await Phone.Until(() => Messages(chat).SequenceEqual(new[] { $"{Name(publisher)}: When do you come?" }), "the message sent");

            // The answer is posted through the API as the taker, so the open chat must show it
            // live.
            using (var service = Phone.Api(await Phone.Token(accepter)))
                await service.PostChatAsync(new TradeChatBindingModel { TradeId = tradeId.ToString(), Content = "At noon" });
            // The newest message comes first, so the answer sits above the question.
            var both = new[] { $"{Name(accepter)}: At noon", $"{Name(publisher)}: When do you come?" };
            await Phone.Until(() => Messages(chat).SequenceEqual(both), "the answer");
            Phone.ByText(chat, Language.Today);

            // Reopening as the taker loads the same history from the service, in the same order.
            page = await Open(tradeId, accepter);
            await ShowsActions(page, Language.TradeStatusFreeActionFulfill, Language.TradeStatusFreeActionCancel);
            chat = await OpenChat(page);
            await Phone.Until(() => Messages(chat).SequenceEqual(both), "the history");
        }

        /// <summary>
        /// Taps the chat button of the trade page's toolbar and waits until the chat has loaded
        /// its history and joined the trade's group for the live messages.
        /// </summary>
        private static async Task<PrivateChatPage> OpenChat(TradePage page)
        {
            // Indexing [0] below needs exactly one toolbar item, the chat button.
            await Phone.Until(() => page.ToolbarItems.Count == 1, "the chat button");
            // Activates the item on the main thread, as a tap would.
            Phone.OnMain(() => ((IMenuItemController)page.ToolbarItems[0]).Activate());
            var chat = await Phone.OnPage<PrivateChatPage>();
            await Phone.Joined(page.TradeId);
            // The test waits until IsBusy is anything other than true, so a null value also ends
            // the wait.
            await Phone.Until(() => chat.TradeViewModel.IsBusy != true, "the chat's history");
            return chat;
        }

        /// <summary>
        /// The chat's messages from the top, as "chatter: content".
        /// </summary>
        private static string[] Messages(Page chat)
        {
            // Among each message view's visible labels, the first is taken as the chatter and the
            // third as the content; the second is skipped. A view with fewer than three labels
            // makes this throw.
            return Phone.Visible(chat).OfType<PrivateChatMessageView>()
                .Select(m => Phone.Visible(m).OfType<Label>().Select(l => l.Text).ToList())
                .Select(texts => $"{texts[0]}: {texts[2]}").ToArray();
        }

        [Fact]
        public async Task AMoveOnATradeCancelledMeanwhileIsRefused()
        {
            Phone.Start();
            var (_, accepter, tradeId) = await Phone.Trade("Mow the lawn");
            // Read before Open signs the taker in, so it keeps the token of the session that Trade
            // left.
            var publisherToken = Phone.Ticket.Token;

            // The publisher cancels while the taker confirms marking the job done.
            var page = await Open(tradeId, accepter);
            await ShowsActions(page, Language.TradeStatusFreeActionFulfill, Language.TradeStatusFreeActionCancel);
            // When the confirmation alert shows, the handler makes the cancel and waits for it to
            // finish. The cancel therefore lands after the taker confirms but before the page
            // sends its own move.
            HeadlessPlatform.AlertAnswer = (title, message) =>
            {
                if (message == Language.ChangeTradeStatusConfirmationContent)
                    Task.Run(() => Phone.Move(publisherToken, tradeId, "FaultedPublisher")).Wait();
                // Every alert is answered with true, including the confirmation that starts the
                // page's move.
                return true;
            };
            await Phone.Press(page, Language.TradeStatusFreeActionFulfill);
            // The page's move on the cancelled trade is refused, and the page shows the error
            // alert.
            await Phone.Alert(Language.TradeStatusChangeError);
            // Only two steps remain: creation, then the publisher's cancellation. The fulfilment
            // step is not shown.
            await ShowsSteps(page, Done(Language.TradeStatusFreeCreatedTitle), Done(Language.TradeStatusFreeFaultedPublisherTitle));
        }

        [Fact]
        public async Task ACancelledTradeShowsItsHistoryWithoutActions()
        {
            Phone.Start();
            var (publisher, accepter, tradeId) = await Phone.Trade("Water the plants");
            // The taker fulfils through the API before the publisher's page opens, so Cancel comes
            // after fulfilment in the history.
            await Phone.Move(await Phone.Token(accepter), tradeId, "Fullfilled");
            var page = await Open(tradeId);
            // Cancel is pressed without waiting for a confirmation alert.
            await Phone.Press(page, Language.TradeStatusFreeActionCancel);
            var history = new[] { Done(Language.TradeStatusFreeCreatedTitle), Done(Language.TradeStatusFreeFulfilledTitle), Done(Language.TradeStatusFreeFaultedPublisherTitle) };
            await ShowsSteps(page, history);
            await ShowsActions(page);
            Assert.Empty(page.ToolbarItems);
            // The taker's page shows the same history as the publisher's.
            await ShowsSteps(await Open(tradeId, accepter), history);

            // A managed taker cancels after being paid: the history names the taker.
            (publisher, accepter, tradeId) = await Phone.Trade("Clean the windows", managed: true);
            await TakeOrder(tradeId);
            await Phone.Move(await Phone.Token(accepter), tradeId, "Fullfilled");
            // Read right after Trade, as in the earlier test, so it is the token of the session
            // that Trade left.
            await Phone.Move(Phone.Ticket.Token, tradeId, "PaidToPlatform");
            await Phone.Move(await Phone.StaffToken(), tradeId, "PaidToAccepter");
            page = await Open(tradeId, accepter);
            await Phone.Press(page, Language.TradeStatusManagedActionCancel);
            // All five steps are done. The last one names the taker as the party who cancelled.
            await ShowsSteps(page, Done(Language.TradeStatusManagedCreatedTitle), Done(Language.TradeStatusManagedFulfilledTitle),
                Done(Language.TradeStatusManagedPaidToPlatformTitle), Done(Language.TradeStatusManagedPaidToAccepterTitle),
                Done(Language.TradeStatusManagedFaultedAccepterTitle));
            await ShowsActions(page);
        }
    }
}
