/*
 * Runs the app's bounty publishing and search screens end to end through the Phone helpers. Each
 * test signs in a new member, often seeds bounties through the client, starts the app, and then
 * taps, types and waits on the live pages. Rows narrows a list's visible views to its item rows,
 * so every count check here depends on it. FreshSearch resets the search view model that all pages
 * share, so an earlier test's filters cannot narrow the next one's results. Results are checked on
 * screen and, where the stored record matters, through a service client from Phone.Api.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using RewardsApp.ViewModels.Search;
using RewardsApp.Views.Bounty;
using RewardsApp.Views.Home;
using RewardsApp.Views.Search;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xunit;

namespace RewardsApp.Tests
{
    /// <summary>
    /// Publish a bounty, search bounties, my bounties, and the home tiles that open the search.
    /// </summary>
    public class BountyTests
    {
        /// <summary>
        /// The visible views the list shows for its items.
        /// </summary>
        private static View[] Rows(SfListView list)
        {
            // A view counts as a row only when it has a tap recognizer and a binding context that
            // is neither null nor the list's own. Views bound to the list's context are therefore
            // left out. The counts of 8, 9, 10, 11 and 1 in the tests rely on this filter.
            return Phone.Visible(list).OfType<View>().Where(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && v.BindingContext != null && v.BindingContext != list.BindingContext).ToArray();
        }

        /// <summary>
        /// The search view model is shared for the app's life: its filters go back to those of a
        /// fresh start, and the search they run is waited for.
        /// </summary>
        private static async Task<SearchViewModel> FreshSearch()
        {
            // The instance comes from the resolver, so the reset reaches the view model the app's
            // pages are bound to.
            var search = DependencyResolver.Instance.GetInstance<SearchViewModel>();
            Phone.OnMain(() =>
            {
                // The chained assignment sets all four string filters to the empty string.
                // Location is cleared on its own line because it is not a string.
                search.Query = search.BountyType = search.SortBy = search.TradeType = string.Empty;
                search.Location = null;
            });
            // Resetting the filters can start a search. Waiting until it settles keeps its results
            // from landing in the middle of the caller's steps.
            await Phone.Until(() => search.IsBusy != true, "the search");
            return search;
        }

        [Fact]
        public async Task PublishFillsTheFormAndTheBountyShowsInMyBounties()
        {
            await Phone.SignIn(await Phone.Member());
            Phone.Start();
            var mine = await Phone.Tab<MyBountiesPage>();
            // A brand-new member has no bounties, so the empty state's publish button is on the
            // page and opens the publish form.
            await Phone.Press(mine, Language.NoPublishedPublish);
            var page = await Phone.OnPage<PublishPage>();
            // Later lookups compare titles for equality, so the title must not match bounties left
            // by other runs.
            var title = Phone.Unique("Walk my dog");

            // Pressing publish on the empty form must only raise the cannot-execute alert.
            await Phone.Press(page, Language.PublishBounty);
            await Phone.Alert(Language.PublishCannotExecute);

            await Phone.Type(page, Language.PublishBountyTitlePlaceholder, title);
            await Phone.Type(page, Language.PublishBountyAmountPlaceholder, "35");
            await Phone.Type(page, Language.PublishBountyDescPlaceholder, "Twice a day, in the park.");
            await Phone.Tap(page, Language.PublishBountyTypeRequired);
            await Phone.Tap(page, Language.BountyTypeCompanion);
            await Phone.Tap(page, "OK");
            // The three taps choose country, province and district. The stored location checked at
            // the end keeps only the last two levels.
            await Phone.Tap(page, "中国");
            await Phone.Tap(page, "北京");
            await Phone.Tap(page, "东城区");
            await Phone.Tap(page, "OK");
            // The photo is prepared before the image control is tapped. That tap adds the single
            // picture the next wait counts.
            Phone.Photo();
            await Phone.Tap(page, Language.PublishBountyImage);
            await Phone.Until(() => page.PublishViewModel.Images.Count == 1, "picture added");
            await Phone.Press(page, Language.PublishBounty);

            await Phone.Alert(Language.PublishSuccess);
            await Phone.OnPage<MyBountiesPage>();
            // The list refreshes after the page returns, so the test waits for the title instead
            // of reading the list at once.
            await Phone.Until(() => mine.MyBountiesViewModel.PublishedBounties.Any(b => b.Title == title), "the bounty in my bounties");
            var bounty = mine.MyBountiesViewModel.PublishedBounties.Single(b => b.Title == title);
            // A null AuditPass means no audit decision has been made yet.
            Assert.Null(bounty.AuditPass);
            using var service = Phone.Api();
            var stored = await service.GetBountyAggregateAsync(bounty.Id.ToString());
            Assert.Equal(new[] { "北京", "东城区" }, stored.Bounty.Location);
            Assert.Equal("companion", stored.Bounty.Category);
            Assert.Single(await service.GetBountyImagesAsync(bounty.Id.ToString()));
        }

        [Fact]
        public async Task MyBountiesShowsEightAtATimeAndLoadsTheRest()
        {
            await Phone.SignIn(await Phone.Member());
            // Only the first bounty is audited. It is published first, so it ends up as the ninth
            // row.
            await Phone.Audit(await Phone.Publish(Phone.Unique("Errand 0")));
            for (var i = 1; i < 9; i++)
                await Phone.Publish(Phone.Unique("Errand " + i));
            Phone.Start();
            var mine = await Phone.Tab<MyBountiesPage>();
            // FindByName can return null, and the cast of null stays null. The fallback then takes
            // the first visible list on the page.
            var list = (SfListView)mine.FindByName("publishedList") ?? Phone.Visible(mine).OfType<SfListView>().First();

            // Nine bounties with a first page of eight. For example, Errand 8 down to Errand 1
            // show first, and Load more adds Errand 0.
            await Phone.Until(() => Rows(list).Length == 8, "eight rows");
            await Phone.Tap(list, "Load more");
            await Phone.Until(() => Rows(list).Length == 9, "the ninth row");
            // Rows(list)[8] is that ninth, audited row. Labels without formatted text contribute
            // no spans.
            var spans = Phone.Visible(Rows(list)[8]).OfType<Label>().SelectMany(l => l.FormattedText?.Spans ?? Enumerable.Empty<Span>());
            Assert.Contains(spans, span => span.Text == Language.MyBountyAuditPassed);

            // The member has accepted nothing, so the Accepted tab shows its empty state with a
            // button that leads to search.
            await Phone.Tap(mine, Language.Accepted);
            await Phone.Press(mine, Language.NoAcceptedSearch);
            await Phone.OnPage<SearchPage>();
        }

        [Fact]
        public async Task SearchFiltersByCategoryAndPlaceAndLoadsMore()
        {
            // Ten hex characters from a new Guid make a query that matches only this run's
            // bounties.
            var marker = Guid.NewGuid().ToString("N").Substring(0, 10);
            await Phone.SignIn(await Phone.Member());
            // Eleven audited express parcels in all. Only this one carries a location.
            await Phone.Audit(await Phone.Publish($"{marker} parcel in Beijing", "express", location: new object[] { "北京", "东城区" }));
            for (var i = 1; i < 11; i++)
                await Phone.Audit(await Phone.Publish($"{marker} parcel {i}", "express"));
            await Phone.Audit(await Phone.Publish($"{marker} lost keys", "lostings"));
            // This bounty is never audited and must never appear, so the express total stays at
            // eleven.
            await Phone.Publish($"{marker} not yet audited", "express");

            // The search view model is reset before the app starts, so the home page opens the
            // search with empty filters.
            await FreshSearch();
            Phone.Start();
            await Phone.Tap(await Phone.OnPage<HomePage>(), Language.HomeSearchPlaceholder);
            var page = await Phone.OnPage<SearchPage>();
            // Opening the page runs a search. It must finish first, or its results could replace
            // those of the marker query.
            await Phone.Until(() => page.SearchViewModel.IsBusy != true, "the first search");
            var list = (SfListView)page.FindByName("searchResultsListView");
            var bar = Phone.Visible(page).OfType<SearchBar>().Single();
            await Phone.Type(page, Language.SearchPlaceholder, marker);
            // Typing does not run the search by itself, so the search button press is raised
            // through the controller interface on the main thread.
            Phone.OnMain(() => ((ISearchBarController)bar).OnSearchButtonPressed());
            // There are twelve audited matches (eleven parcels and the lost keys), and the first
            // page holds ten.
            await Phone.Until(() => Rows(list).Length == 10, "the first page");

            await Phone.Tap(page, Language.SearchFilterCategory);
            await Phone.Tap(page, Language.BountyTypeLostings);
            await Phone.Tap(page, "OK");
            await Phone.Until(() => Rows(list).Length == 1, "the lost keys");
            Assert.Equal($"{marker} lost keys", ((RewardsApp.Models.SearchResult)Rows(list)[0].BindingContext).Title);
            // Two quick picks: the list shows the last one's results alone.
            Phone.OnMain(() => page.SearchViewModel.BountyType = "express");
            Phone.OnMain(() => page.SearchViewModel.BountyType = "lostings");
            // The pause lets the superseded express search complete. If it arrived late and added
            // its rows, the count below would show it.
            await Task.Delay(1000);
            await Phone.Until(() => Rows(list).Length == 1, "the lost keys alone");

            // The category filter now reads as the chosen category, so it is tapped by that text
            // to reopen the picker.
            await Phone.Tap(page, Language.BountyTypeLostings);
            await Phone.Tap(page, Language.BountyTypeExpress);
            await Phone.Tap(page, "OK");
            // Ten of the eleven express parcels appear first, and Load more brings the eleventh.
            // The unaudited one never appears.
            await Phone.Until(() => Rows(list).Length == 10, "the parcels");
            await Phone.Tap(list, "Load more");
            await Phone.Until(() => Rows(list).Length == 11, "the eleventh parcel");

            await Phone.Tap(page, Language.SearchFilterSortby);
            await Phone.Tap(page, Language.SortRuleAmount);
            await Phone.Tap(page, "OK");
            await Phone.Tap(page, Language.SearchFilterTrade);
            // The tap is scoped to the trade picker by name, so it hits the picker's item and not
            // matching text elsewhere on the page.
            await Phone.Tap((Element)page.FindByName("tradeTypePicker"), Language.TradeManagedFalse);
            await Phone.Tap(page, "OK");
            // The picked captions arrive in the view model as the query values bountyAmount and
            // freeTrade.
            Assert.Equal(("bountyAmount", "freeTrade"), (page.SearchViewModel.SortBy, page.SearchViewModel.TradeType));

            await Phone.Tap(page, "中国");
            await Phone.Tap(page, "北京");
            await Phone.Tap(page, "OK");
            // Only the parcel published with a Beijing location stays after the place filter.
            await Phone.Until(() => Rows(list).Length == 1, "the parcel in Beijing");
            Assert.Equal($"{marker} parcel in Beijing", ((RewardsApp.Models.SearchResult)Rows(list)[0].BindingContext).Title);

            await Phone.Type(page, Language.SearchPlaceholder, "no bounty reads this " + marker);
            Phone.OnMain(() => ((ISearchBarController)bar).OnSearchButtonPressed());
            // The marker alone matched, but the extra words match no bounty, so the empty-state
            // label must show.
            await Phone.Until(() => Phone.Visible(page).OfType<Label>().Any(l => l.Text == Language.SearchEmptyResult), "the empty state");
        }

        [Fact]
        public async Task HomeTilesAndButtonsOpenTheirPages()
        {
            var marker = Guid.NewGuid().ToString("N").Substring(0, 10);
            await Phone.SignIn(await Phone.Member());
            // The amount of 900 is set only to give this bounty a clear place in the amount
            // ordering checked below.
            await Phone.Audit(await Phone.Publish($"{marker} tutoring", "tasks", amount: 900));
            // The reset happens before Start, so each home tile sets its filter on a clean view
            // model.
            var search = await FreshSearch();
            Phone.Start();

            await Phone.Tap(await Phone.OnPage<HomePage>(), Language.BountyTypeTasks);
            await Phone.OnPage<SearchPage>();
            Assert.Equal("tasks", search.BountyType);
            await Phone.Until(() => search.SearchResult.Any(r => r.Title == $"{marker} tutoring"), "the tasks");

            await Phone.GoTo("..");
            await Phone.Tap(await Phone.OnPage<HomePage>(), Language.SortRuleAmount);
            await Phone.OnPage<SearchPage>();
            Assert.Equal("bountyAmount", search.SortBy);
            // Zip pairs each result with the next one, and every pair must be non-increasing. For
            // amounts 900, 500, 500 the pairs are (900,500) and (500,500), so the check passes.
            // The Count guard is needed because All on an empty list is true.
            await Phone.Until(() => search.SearchResult.Count > 0 && search.SearchResult.Zip(search.SearchResult.Skip(1), (a, b) => a.Amount >= b.Amount).All(x => x), "results by amount");

            var buttons = new (string Text, Type Page)[]
            {
                (Language.HomePublishCaption, typeof(PublishPage)),
                (Language.HelpPrompt, typeof(RewardsApp.Views.Help.HelpPage)),
                (Language.MessageHub, typeof(RewardsApp.Views.Notification.NotificationPage)),
            };
            // Each button is tried from the home page after going back.
            foreach (var (text, page) in buttons)
            {
                await Phone.GoTo("..");
                await Phone.Tap(await Phone.OnPage<HomePage>(), text);
                // The target type is known only at run time, so the wait checks the current page
                // with IsInstanceOfType instead of a generic OnPage.
                await Phone.Until(() => page.IsInstanceOfType(Phone.Current), text);
            }
        }
    }
}
