/*
 * Code-behind for the home page. It binds a HomeViewModel and advances the recent-bounties
 * carousel every five seconds. While the page is shown, it keeps a SignalR hub connection that
 * raises the view model's unread count whenever a server notification arrives. OnAppearing builds
 * a fresh connection each time and checks the auth ticket; only when the result passes every early
 * case of the switch does it register handlers, start the connection and join the user's group.
 * OnDisappearing stops and disposes whichever connection is current. The tap handlers all go
 * through one ClickHandler, often setting a sort or bounty type on the SearchViewModel before
 * Shell navigation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using RewardsApp.Models;
using RewardsApp.ViewModels.Home;
using RewardsApp.ViewModels.Search;
using Syncfusion.XForms.Cards;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Language = RewardsApp.Resources.Language;

namespace RewardsApp.Views.Home
{
    /// <summary>
    /// Home page
    /// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
	public partial class HomePage
    {
        /// <summary>
        /// Replaced with a new instance on each OnAppearing; OnDisappearing stops and disposes the
        /// instance held at that moment.
        /// </summary>
        private HubConnection connection;
        /// <summary>
        /// Resolved once in the constructor. The search handlers write SortBy or BountyType into it
        /// before navigating, and no handler clears the other property, so an earlier value stays
        /// on this instance.
        /// </summary>
        private readonly SearchViewModel searchViewModel;
        /// <summary>
        /// Shared by every tap handler: each one replaces the action with SetClickAction and then
        /// calls Click with the original sender and args.
        /// </summary>
        private readonly ClickHandler clickHandler;

        /// <summary>
        /// view model
        /// </summary>
        public HomeViewModel ViewModel { get; }

        /// <summary>
        /// constructors
        /// </summary>
        public HomePage()
        {
            // Must run first so named XAML elements such as recentCarousel exist before the timer
            // callback can touch them.
            InitializeComponent();
            // ViewModel is assigned before BindingContext so the bindings see the resolved
            // instance.
            ViewModel = resolver.GetInstance<HomeViewModel>();
            BindingContext = ViewModel;
            this.searchViewModel = resolver.GetInstance<SearchViewModel>();
            this.clickHandler = new ClickHandler();

            // The timer fires every five seconds for as long as it returns true; the callback hops
            // to the main thread because it moves the carousel.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Any exception while reading the collection or moving the carousel is
                    // swallowed, so it never escapes onto the main thread.
                    try
                    {
                        // Example: with 3 items at position 2, the next position is (2 + 1) % 3 =
                        // 0, so the carousel wraps to the first card. With 0 items nothing moves.
                        var count = ViewModel.MostRecentBounties.Count;
                        if (count > 0)
                        {
                            // With a single item the modulo always yields 0 again, so ScrollTo(0)
                            // is used instead of assigning Position.
                            if (count == 1)
                                recentCarousel.ScrollTo(0, position: ScrollToPosition.Start);
                            else
                                recentCarousel.Position = ((recentCarousel.Position + 1) % count);
                        }

                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                });
                return true; // True = Repeat again, False = Stop the timer
            });
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so pressing it does nothing on
            // this page.
            return true;
        }
        
        // Monitor the status of SignalR connection in different situation
        // OnAppearing: Connect SignalR server and get messages
        // OnDisappearing: Stop and dispose the SignalR connection
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Built with automatic reconnect, WebSockets as the only transport and the Newtonsoft
            // JSON protocol. The token lambda reads ViewModel.AccessToken each time a token is
            // requested rather than fixing the value at build time.
            connection = new HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl(Constants.BaseUri + "RewardsSignal", HttpTransportType.WebSockets, x =>
                {
                    x.AccessTokenProvider =
                        () => Task.FromResult(ViewModel.AccessToken);
                })
                .AddNewtonsoftJsonProtocol()
                .Build();

            // Statistics are requested before the auth check and regardless of its result.
            ViewModel.StatisticsDataCommand.Execute(null);

            // Cases are tested in order. NetworkError shows an alert and then leaves the switch,
            // so no handlers are registered and the connection is never started. NoAuth and
            // RefreshFailed return at once.
            switch (await ViewModel.CheckAuthTicket())
            {
                case AuthResult.NetworkError:
                    //no network
                    await DisplayAlert(Language.CheckAuthNetworkErrorTitle,
                        Language.CheckAuthNetworkErrorDesc,
                        Language.GotIt);
                    break;
                case AuthResult.NoAuth:
                case AuthResult.RefreshFailed:
                    return;
                // Catches any remaining result when there is no UserId or IsEmployee is true; a
                // null IsEmployee counts as false.
                case var _ when string.IsNullOrEmpty(ViewModel.UserId) ||
                                ViewModel.IsEmployee.GetValueOrDefault(false):
                    // can not login, or employer does not receive messages
                    return;
                default:
                    // The id is captured here so the reconnect handler registers the same group
                    // even if ViewModel.UserId changes later.
                    var userId = ViewModel.UserId;

                    // Handlers are attached before StartAsync so they are in place once messages
                    // can arrive. Each of the 13 events only adds 1 to UnRead and ignores its
                    // payload. Any failure while starting or joining the group is swallowed, and
                    // the page then stays without live updates.
                    try
                    {
                        // employee side
                        this.connection.On<Models.Notification>("RealNameAuditRejected",
                            data => { ViewModel.UnRead += 1; });
                        this.connection.On<Models.Notification>("RealNameAuditPassed",
                            data => { ViewModel.UnRead += 1; });

                        // employer side
                        this.connection.On<Models.Notification>("TradeStatusChanged",
                            data => { ViewModel.UnRead += 1; });
                        this.connection.On<Models.Notification>("TradeStarted",
                            data => { ViewModel.UnRead += 1; });
                        this.connection.On<Models.Notification>("BountyAccepted",
                            data => { ViewModel.UnRead += 1; });
                        this.connection.On<Models.Notification>("BountyAcceptionCanceled",
                            data => { ViewModel.UnRead += 1; });
                        this.connection.On<Models.Notification>("BountyAcceptionRejected",
                            data => { ViewModel.UnRead += 1; });
                        this.connection.On<Models.Notification>("ReportAccepted",
                            data => { ViewModel.UnRead += 1; });
                        this.connection.On<Models.Notification>("ReportRejected",
                            data => { ViewModel.UnRead += 1; });

                        // both
                        this.connection.On<Models.Notification>("BountyStarted",
                            data => { ViewModel.UnRead += 1; });
                        this.connection.On<Models.Notification>("BountyExpired",
                            data => { ViewModel.UnRead += 1; });
                        this.connection.On<Models.Notification>("BountyAuditPass",
                            data => { ViewModel.UnRead += 1; });
                        this.connection.On<Models.Notification>("BountyAuditFail",
                            data => { ViewModel.UnRead += 1; });

                        // The stored notification list is fetched only when the command allows it,
                        // and before the live connection starts.
                        if (ViewModel.GetNotificationsCommand.CanExecute(null))
                        {
                            ViewModel.GetNotificationsCommand.Execute(null);
                        }

                        // ConfigureAwait(true) resumes on the captured context, so the following
                        // calls and the Reconnected subscription continue on the UI thread.
                        await connection.StartAsync().ConfigureAwait(true);
                        // The user's id is sent as the only group name to register.
                        await connection.InvokeAsync("RegisterGroups", (new List<string> {userId}))
                            .ConfigureAwait(true);
                        // A reconnection gets a new connection id, which the server's groups do not hold.
                        connection.Reconnected += connectionId => connection.InvokeAsync("RegisterGroups", new List<string> {userId});
                    }
                    catch (Exception)
                    {
                        // ignored
                    }

                    return;
            }
        }

        protected override async void OnDisappearing()
        {
            // Any exception from stopping or disposing is swallowed, and the finally block still
            // calls base.OnDisappearing.
            try
            {
                // Copying the field first means that if a later OnAppearing assigns a new
                // connection during these awaits, this call still disposes the one it stopped.
                var currentConnection = this.connection;
                await currentConnection.StopAsync();
                await currentConnection.DisposeAsync();
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                base.OnDisappearing();
            }
        }

        /// <summary>
        /// Every tap handler below follows this pattern; the lambda's s and args are the values
        /// passed to Click.
        /// </summary>
        private void OpenMessageHubPage(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                await Shell.Current.GoToAsync("NotificationPage");
            }).Click(sender, e);
        }

        private void OpenBountyPublishPage(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                await Shell.Current.GoToAsync("PublishPage");
            }).Click(sender, e);
        }

        /// <summary>
        /// Sort choices: targetMany, popular, endTime and bountyAmount go into SortBy, while the
        /// category handlers further down set BountyType instead.
        /// </summary>
        private void SearchMultiShareBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.SortBy = "targetMany";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void SearchPopularBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.SortBy = "popular";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void SearchUrgentBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.SortBy = "endTime";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void SearchHighAmountBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.SortBy = "bountyAmount";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void OpenHelpPage(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                await Shell.Current.GoToAsync("HelpPage");
            }).Click(sender, e);
        }

        /// <summary>
        /// Opens search without touching SortBy or BountyType, so values set by earlier taps remain
        /// on searchViewModel.
        /// </summary>
        private void OpenSearchPage(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        /// <summary>
        /// Category handlers: each sets one BountyType string and leaves SortBy as it was.
        /// </summary>
        private void SearchPeopleMissingBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.BountyType = "findPeople";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void SearchHomeServiceBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.BountyType = "homeService";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void SearchLostingsBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.BountyType = "lostings";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void SearchTransportBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.BountyType = "transport";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void SearchCompanionBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.BountyType = "companion";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void SearchConvenienceBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.BountyType = "convenience";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void SearchExpressBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.BountyType = "express";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        private void SearchTasksBounties(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction(async (s, args) =>
            {
                this.searchViewModel.BountyType = "tasks";
                await Shell.Current.GoToAsync("SearchPage");
            }).Click(sender, e);
        }

        /// <summary>
        /// Unlike the others this action is synchronous, and it reads ViewModel.SelectedBounty,
        /// which must already be set when the tap arrives.
        /// </summary>
        private void GotoDetailPage(object sender, EventArgs e)
        {
            this.clickHandler.SetClickAction((s, args) =>
            {
                var id = ViewModel.SelectedBounty.Id.ToString();
                // A preference keyed by the bounty id marks the bounty as seen. An id with no
                // stored value defaults to true, so the first tap on a bounty counts it once and
                // later taps do not.
                if (Preferences.Get(id, true))
                {
                    Preferences.Set(id, false);
                    ViewModel.BountyReadCount++;
                    // Assigning the collection to itself runs the property's setter again without
                    // changing its contents.
                    ViewModel.MostRecentBounties = ViewModel.MostRecentBounties;
                }

                // The carousel scrolls to the tapped card only when the sender is a card view,
                // using that card's binding context.
                if (s is SfCardView view)
                {
                    recentCarousel.ScrollTo(view.BindingContext);
                }
            }).Click(sender, e);
        }
    }
}
