/*
 * Shows the accepters of one bounty and lets the user start a trade with an accepter, reject an
 * accepter, cancel an acceptance, or open an accepter's trade. On appearing, the page checks the
 * auth ticket through DetailViewModel. Only when that check passes does it subscribe to three
 * SignalR pushes, load the bounty detail, start the hub connection and register for the bounty's
 * group. On disappearing it stops and disposes that connection. Every push and the first load run
 * the same GetBountyDetailCommand. The three state-changing buttons share one flow: CanExecute, a
 * confirmation dialog, a device authentication check, then the view model command, with an alert
 * for each way out.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using RewardsApp.ViewModels.Bounty;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptersPage : ContentPage
    {
        /// <summary>
        /// Taken from resolver and set as BindingContext, so the XAML bindings and the handlers in
        /// this class act on the same instance.
        /// </summary>
        public DetailViewModel AcceptersViewModel { get; }

        /// <summary>
        /// Every button handler below passes its async action through SetClickAction and then calls
        /// Click with the original sender and event args.
        /// </summary>
        public ClickHandler ClickHandler { get; }

        public AcceptersPage()
        {
            InitializeComponent();

            // Resolved after InitializeComponent, so setting BindingContext on the next line
            // passes the view model down to the controls the XAML has just built.
            AcceptersViewModel = resolver.GetInstance<DetailViewModel>();
            BindingContext = AcceptersViewModel;

            this.ClickHandler = new ClickHandler();


            // AllowDataShaping makes the Syncfusion list apply its sorting, grouping and filtering
            // again when items in its data source change, not only when items are added or
            // removed.
            ListView.DataSource.LiveDataUpdateMode = Syncfusion.DataSource.LiveDataUpdateMode.AllowDataShaping;
        }

        /// <summary>
        /// Replaced each time the page appears; OnDisappearing stops and disposes whichever
        /// connection is stored here at that moment.
        /// </summary>
        private HubConnection connection;

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // A new connection is built on every appearance because OnDisappearing disposes the
            // previous one. The token provider is a lambda, so it reads AccessToken when the
            // connection negotiates, after the auth check below has run, not at build time.
            connection = new HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl(Constants.BaseUri + "RewardsSignal",
                         Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets,
                         x => x.AccessTokenProvider = () => Task.FromResult(AcceptersViewModel.AccessToken))
                .AddNewtonsoftJsonProtocol()
                .Build();

            // The connection is built before this check but is started only in the default branch,
            // so a failed check leaves it unstarted and without handlers.
            switch(await AcceptersViewModel.CheckAuthTicket())
            {
                // NoAuth and RefreshFailed both show an alert and then go back one level with
                // "..", leaving this page.
                case Models.AuthResult.NoAuth:
                    await DisplayAlert(RewardsApp.Resources.Language.CheckAuthNoAuthTitle, RewardsApp.Resources.Language.CheckAuthNoAuthDesc, RewardsApp.Resources.Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                case Models.AuthResult.RefreshFailed:
                    await DisplayAlert(RewardsApp.Resources.Language.CheckAuthRefreshFailedTitle, RewardsApp.Resources.Language.CheckAuthRefreshFailedDesc, RewardsApp.Resources.Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                // On a network error the page stays open but loads no detail and opens no live
                // connection.
                case Models.AuthResult.NetworkError:
                    await DisplayAlert(RewardsApp.Resources.Language.CheckAuthNetworkErrorTitle, RewardsApp.Resources.Language.CheckAuthNetworkErrorDesc, RewardsApp.Resources.Language.GotIt);
                    break;
                // Any result not listed above counts as authorized.
                default:
                    try
                    {
                        // Handlers are registered before StartAsync, so a push that arrives right
                        // after the start is not lost. Hub callbacks do not arrive on the UI
                        // thread, so the refresh is posted to the main thread, where the command
                        // changes bound state.
                        connection.On("TradeStarted", () => Device.BeginInvokeOnMainThread(RunGetBountyDetailCommand));
                        connection.On("BountyAcceptionCanceled", () => Device.BeginInvokeOnMainThread(RunGetBountyDetailCommand));
                        connection.On("BountyAcceptionRejected", () => Device.BeginInvokeOnMainThread(RunGetBountyDetailCommand));

                        // Loaded before the connection starts, so the detail still appears if
                        // StartAsync throws and the catch below takes the exception.
                        RunGetBountyDetailCommand();

                        await connection.StartAsync();
                        // Joins the server group for this one bounty. A bounty with no Id sends a
                        // list holding a single null entry.
                        await connection.InvokeAsync("RegisterGroups", new List<string> { AcceptersViewModel.BountyInfo.Id?.ToString() });
                        // A reconnection gets a new connection id, which the server's groups do not hold.
                        connection.Reconnected += connectionId => connection.InvokeAsync("RegisterGroups", new List<string> { AcceptersViewModel.BountyInfo.Id?.ToString() });
                    }
                    catch(Exception ex)
                    {
                        // A failure to start or register is only written to debug output. The page
                        // keeps the detail it has loaded but gets no live updates.
                        System.Diagnostics.Debug.WriteLine(ex);
                    }
                    break;
            }

        }

        private void RunGetBountyDetailCommand()
        {
            // BountyId is read from BountyInfo on every call, so each refresh targets whatever
            // bounty the view model holds at that moment.
            var cmdArgs = new GetBountyDetailCommandArgs()
            {
                BountyId = AcceptersViewModel.BountyInfo.Id?.ToString()
            };

            // Not held back while the shared view model is busy: the push that follows this
            // page's own action arrives before that action has ended, as on DetailPage.
            AcceptersViewModel.GetBountyDetailCommand.Execute(cmdArgs);
        }

        protected async override void OnDisappearing()
        {
            try
            {
                // Copied into a local because a later OnAppearing can replace the field during the
                // awaits, and stop and dispose must both act on the same object.
                var currentConnection = connection;

                await currentConnection.StopAsync();
                await currentConnection.DisposeAsync();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
            finally
            {
                // Runs in finally, so the base call happens even when StopAsync or DisposeAsync
                // throws.
                base.OnDisappearing();
            }
        }

        /// <summary>
        /// Each row's button carries its BountyAccepter as BindingContext. Any other sender or
        /// context ends the action silently. CanExecute is checked before confirming, so the user
        /// sees a cannot-execute alert instead of a confirmation for an action that would not run.
        /// </summary>
        private void StartTradeButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, eventArgs) =>
            {
                if(s is Syncfusion.XForms.Buttons.SfButton btn)
                {
                    if(btn.BindingContext is Models.BountyAccepter accepter)
                    {
                        if(AcceptersViewModel.StartTradeCommand.CanExecute(accepter.Id))
                        {
                            if(await DisplayAlert(RewardsApp.Resources.Language.OperationConfirmation, RewardsApp.Resources.Language.StartTradeConfirmationContent, RewardsApp.Resources.Language.OKText, RewardsApp.Resources.Language.CancelText) == true)
                            {
                                // With true, alternative authentication such as the device
                                // passcode counts as available. If nothing is available the
                                // command never runs and a failure alert is shown.
                                if(await CrossFingerprint.Current.IsAvailableAsync(true))
                                {
                                    var authResult = await CrossFingerprint.Current.AuthenticateAsync(
                                        new AuthenticationRequestConfiguration(RewardsApp.Resources.Language.BiometricAuthTitle, RewardsApp.Resources.Language.BiometricAuthDesc)
                                        {
                                            AllowAlternativeAuthentication = true,
                                            FallbackTitle = RewardsApp.Resources.Language.BiometricAuthFallbackTitle
                                        });

                                    // A cancelled or failed authentication shows an alert and
                                    // leaves the accepter untouched.
                                    if(authResult.Authenticated)
                                    {
                                        // Execute is not awaited. If the server then sends
                                        // TradeStarted, the handler registered in OnAppearing
                                        // refreshes the list.
                                        AcceptersViewModel.StartTradeCommand.Execute(accepter.Id);
                                    }
                                    else
                                    {
                                        await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.BiometricAuthCancelledDesc, RewardsApp.Resources.Language.GotIt);
                                    }
                                }
                                else
                                {
                                    await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.BiometricAuthFailedDesc, RewardsApp.Resources.Language.GotIt);
                                }
                            }
                        }
                        else
                        {
                            await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.StartTradeCannotExecute, RewardsApp.Resources.Language.GotIt);
                        }
                    }
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Same flow as StartTradeButtonClicked, but it uses RejectAcceptionCommand and
        /// reject-specific texts for the confirmation and the cannot-execute alert.
        /// </summary>
        private void RejectAcceptionButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, eventArgs) =>
            {
                if (s is Syncfusion.XForms.Buttons.SfButton btn)
                {
                    if (btn.BindingContext is Models.BountyAccepter accepter)
                    {
                        if (AcceptersViewModel.RejectAcceptionCommand.CanExecute(accepter.Id))
                        {
                            if (await DisplayAlert(RewardsApp.Resources.Language.OperationConfirmation, RewardsApp.Resources.Language.RejectAcceptionConfirmationContent, RewardsApp.Resources.Language.OKText, RewardsApp.Resources.Language.CancelText) == true)
                            {
                                if (await CrossFingerprint.Current.IsAvailableAsync(true))
                                {
                                    var authResult = await CrossFingerprint.Current.AuthenticateAsync(
                                        new AuthenticationRequestConfiguration(RewardsApp.Resources.Language.BiometricAuthTitle, RewardsApp.Resources.Language.BiometricAuthDesc)
                                        {
                                            AllowAlternativeAuthentication = true,
                                            FallbackTitle = RewardsApp.Resources.Language.BiometricAuthFallbackTitle
                                        });

                                    if (authResult.Authenticated)
                                    {
                                        AcceptersViewModel.RejectAcceptionCommand.Execute(accepter.Id);
                                    }
                                    else
                                    {
                                        await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.BiometricAuthCancelledDesc, RewardsApp.Resources.Language.GotIt);
                                    }
                                }
                                else
                                {
                                    await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.BiometricAuthFailedDesc, RewardsApp.Resources.Language.GotIt);
                                }
                            }
                        }
                        else
                        {
                            await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.RejectAcceptionCannotExecute, RewardsApp.Resources.Language.GotIt);
                        }
                    }
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Does not depend on which row was tapped: CanExecute and Execute both get null, and the
        /// sender's BindingContext is never read.
        /// </summary>
        private void CancelAcceptionButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if(AcceptersViewModel.CancelAcceptionCommand.CanExecute(null))
                {
                    if(await DisplayAlert(RewardsApp.Resources.Language.OperationConfirmation, RewardsApp.Resources.Language.CancelAcceptionConfirmationContent, RewardsApp.Resources.Language.OKText, RewardsApp.Resources.Language.CancelText) == true)
                    {
                        if (await CrossFingerprint.Current.IsAvailableAsync(true))
                        {
                            var authResult = await CrossFingerprint.Current.AuthenticateAsync(
                                new AuthenticationRequestConfiguration(RewardsApp.Resources.Language.BiometricAuthTitle, RewardsApp.Resources.Language.BiometricAuthDesc)
                                {
                                    AllowAlternativeAuthentication = true,
                                    FallbackTitle = RewardsApp.Resources.Language.BiometricAuthFallbackTitle
                                });

                            if (authResult.Authenticated)
                            {
                                AcceptersViewModel.CancelAcceptionCommand.Execute(null);
                            }
                            else
                            {
                                await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.BiometricAuthCancelledDesc, RewardsApp.Resources.Language.GotIt);
                            }
                        }
                        else
                        {
                            await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.BiometricAuthFailedDesc, RewardsApp.Resources.Language.GotIt);
                        }
                    }
                }
                else
                {
                    await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.CancelAcceptionCannotExecute, RewardsApp.Resources.Language.GotIt);
                }
             }).Click(sender, e);
        }

        /// <summary>
        /// No CanExecute, confirmation or authentication here; the action only navigates.
        /// </summary>
        private void CheckTradeButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if (s is Syncfusion.XForms.Buttons.SfButton btn)
                {
                    if (btn.BindingContext is Models.BountyAccepter accepter)
                    {
                        // Uses a relative Shell route, so TradePage must be registered as a route.
                        // A null TradeId builds "TradePage?id=", which passes an empty id.
                        await Shell.Current.GoToAsync($"TradePage?id={accepter.TradeId}");
                    }
                }
            }).Click(sender, e);
        }
    }
}
