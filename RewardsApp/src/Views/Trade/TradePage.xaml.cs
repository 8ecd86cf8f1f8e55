/*
 * Shows one trade, picked by the "id" query value, and keeps it current while the page is visible.
 * On appearing it checks the user's auth ticket through the view model. Depending on the result it
 * alerts and goes back, alerts and stays, or loads the trade and opens a SignalR connection to the
 * RewardsSignal hub. On that connection it joins a group named by the trade id and reloads the
 * trade on every TradeStatusChanged message. View model property changes drive UpdateUI, which
 * shows error alerts or rebuilds the chat toolbar button from the trade's status. Status-change
 * buttons need a confirmation and biometric authentication before the view model command runs, and
 * on disappearing the connection is stopped and disposed.
 */
using System;
using Microsoft.AspNetCore.SignalR.Client;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RewardsApp.Models;
using RewardsApp.ViewModels.Trade;
using Microsoft.Extensions.DependencyInjection;

using System.Collections.Generic;
using RewardsApp.Resources;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Essentials;
using System.Threading.Tasks;


namespace RewardsApp.Views.Trade
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [QueryProperty("TradeId", "id")]
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class TradePage : ContentPage
    {


        /// <summary>
        /// Static, so every TradePage instance resolves its view model through the same resolver.
        /// </summary>
        static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        /// <summary>
        /// Filled by Shell from the "id" query value. It is read in OnAppearing and the hub
        /// handler, never in the constructor, and serves both as the GetTradeCommand argument and
        /// as the only SignalR group name.
        /// </summary>
        public string TradeId { get; set; }

        public TradeViewModel TradeViewModel { get; }

        /// <summary>
        /// One instance per page, reused on every status button click.
        /// </summary>
        public ClickHandler ClickHandler { get; }

        /// <summary>
        /// A new connection is built on each OnAppearing and replaces this field. OnDisappearing
        /// stops whichever connection is current.
        /// </summary>
        private HubConnection connection;

        public TradePage()
        {
            InitializeComponent();
            // Subscribing here, not in OnAppearing, means UpdateUI reacts to view model changes
            // from page creation on.
            TradeViewModel = resolver.GetInstance<TradeViewModel>();
            BindingContext = TradeViewModel;
            this.ClickHandler = new ClickHandler();
            TradeViewModel.PropertyChanged += UpdateUI;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Built before the auth check, so the field holds a connection even on the branches
            // that never start it. It reconnects automatically, uses WebSockets only and the
            // Newtonsoft JSON protocol.
            connection = new HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl(Constants.BaseUri + "RewardsSignal",
                    Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets,
                    x =>
                    {
                        // The lambda reads AccessToken each time a token is requested, so a token
                        // refreshed by CheckAuthTicket is the one sent.
                        x.AccessTokenProvider = () => Task.FromResult(TradeViewModel.AccessToken);
                    })
                .AddNewtonsoftJsonProtocol()
                .Build();

            // Only a result other than the three listed cases reaches the default branch that
            // loads the trade and connects.
            AuthResult authResult = await TradeViewModel.CheckAuthTicket();
            switch(authResult)
            {
                case AuthResult.NoAuth:
                    await DisplayAlert(Language.CheckAuthNoAuthTitle, Language.CheckAuthNoAuthDesc, Language.GotIt);
                    // ".." pops back one level in Shell navigation, leaving this trade page.
                    await Shell.Current.GoToAsync("..");
                    break;
                case AuthResult.RefreshFailed:
                    await DisplayAlert(Language.CheckAuthRefreshFailedTitle, Language.CheckAuthRefreshFailedDesc, Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                // A network error alerts but stays on the page, with no trade load and no hub
                // connection.
                case AuthResult.NetworkError:
                    await DisplayAlert(Language.CheckAuthNetworkErrorTitle, Language.CheckAuthNetworkErrorDesc, Language.GotIt);
                    break;
                default:
                    try
                    {
                        // The handler is registered before StartAsync so messages arriving right
                        // after connecting are handled. It is marshalled so the command runs on
                        // the main thread.
                        connection.On("TradeStatusChanged", () => Device.BeginInvokeOnMainThread(() =>
                        {
                            TradeViewModel.GetTradeCommand.Execute(TradeId);
                        }));

                        // The first load runs before connecting, so the trade is requested even if
                        // StartAsync or RegisterGroups throws. The empty catch below swallows such
                        // an exception, leaving the page without live updates.
                        TradeViewModel.GetTradeCommand.Execute(TradeId);

                        await connection.StartAsync();

                        // A single-entry list: the connection joins only this trade's group.
                        List<string> groupNames = new List<string> { TradeId };
                        await connection.InvokeAsync("RegisterGroups", groupNames);
                        // A reconnection gets a new connection id, which the server's groups do not hold.
                        connection.Reconnected += connectionId => connection.InvokeAsync("RegisterGroups", groupNames);
                    }
                    catch(Exception)
                    {

                    }
                    break;
            }
        }

        protected override async void OnDisappearing()
        {
            try
            {
                // A local copy keeps the awaits below working on this connection even if
                // OnAppearing assigns a new one meanwhile.
                var currentConnection = connection;
                await currentConnection.StopAsync();
                await currentConnection.DisposeAsync();
            }
            catch (Exception)
            {
            }
            finally
            {
                // In finally so the base call runs even when stopping or disposing throws.
                base.OnDisappearing();
            }
        }

        private void UpdateUI(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // PropertyChanged can be raised off the UI thread, and alerts and ToolbarItems must be
            // touched on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // ErrorMessage set to a text shows it in an alert, while null or "" shows nothing.
                if (string.Equals(e.PropertyName, "ErrorMessage"))
                {
                    string errorMessage = TradeViewModel.ErrorMessage;
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        await DisplayAlert(Language.OperationFailed, errorMessage, Language.GotIt);
                    }
                }
                else
                {
                    // Every other property name rebuilds the toolbar, provided a trade is loaded.
                    if(TradeViewModel.Trade != null)
                    {
                        // Cleared first so repeated notifications never stack buttons: three
                        // changes on a "Created" trade still leave exactly one chat button.
                        ToolbarItems.Clear();

                        string tradeStatus = TradeViewModel.Trade.Status;
                        // Any value other than true takes the second status list.
                        if (TradeViewModel.Trade.BountyManaged == true)
                        {
                            // Exact, case-sensitive matches. For example, "Paid" on a
                            // bounty-managed trade shows no chat button, though it would on an
                            // unmanaged one.
                            if (tradeStatus == "Created" || tradeStatus == "Fullfilled" || tradeStatus == "PaidToPlatform" || tradeStatus == "PaidToAccepter")
                            {
                                ToolbarItems.Add(new ToolbarItem
                                {
                                    IconImageSource = new FontImageSource
                                    {
                                        FontFamily = Device.RuntimePlatform == Device.Android ? "UIFontIcons.ttf#UIFontIcons" : "UIFontIcons",
                                        Glyph = "\ue73b",
                                        Color = Color.White
                                    },
                                    Order = ToolbarItemOrder.Primary,
                                    Command = new Command(async () =>
                                    {
                                        var page = Shell.Current.CurrentPage;
                                        // Skips navigation when the chat page is already showing,
                                        // so tapping twice does not push a second copy.
                                        if (page == null || page.GetType().Name != "PrivateChatPage")
                                        {
                                            await Shell.Current.GoToAsync("PrivateChatPage");
                                        }
                                    })
                                });
                            }
                        }
                        else
                        {
                            // For unmanaged trades the chat button appears only in "Created",
                            // "Fullfilled" or "Paid".
                            if (tradeStatus == "Created" || tradeStatus == "Fullfilled" || tradeStatus == "Paid")
                            {
                                ToolbarItems.Add(new ToolbarItem
                                {
                                    IconImageSource = new FontImageSource
                                    {
                                        FontFamily = Device.RuntimePlatform == Device.Android ? "UIFontIcons.ttf#UIFontIcons" : "UIFontIcons",
                                        Glyph = "\ue73b",
                                        Color = Color.White
                                    },
                                    Order = ToolbarItemOrder.Primary,
                                    Command = new Command(async () =>
                                    {
                                        var page = Shell.Current.CurrentPage;
                                        if (page == null || page.GetType().Name != "PrivateChatPage")
                                        {
                                            await Shell.Current.GoToAsync("PrivateChatPage");
                                        }
                                    })
                                });
                            }
                        }
                    }
                }
            });
        }

        private void ChangeTradeStatusButtonClicked(object sender, EventArgs e)
        {
            // The action reads the tapped SfButton's BindingContext as the AvailableAction, then
            // is run at once through Click with the same sender and args.
            this.ClickHandler.SetClickAction(async (object s, EventArgs ev) =>
                {
                    AvailableAction action = (s as Syncfusion.XForms.Buttons.SfButton).BindingContext as AvailableAction;
                    // When the command refuses the target status, only the alert at the end is
                    // shown.
                    if (TradeViewModel.ChangeTradeStatusCommand.CanExecute(action.TargetTradeStaus))
                    {
                        var answer = await DisplayAlert(Language.OperationConfirmation, Language.ChangeTradeStatusConfirmationContent, Language.OKText, Language.CancelText);
                        
                        if(answer)
                        {
                            // The availability check allows alternative authentication, matching
                            // the request below.
                            bool isFingerprintAvailable = await CrossFingerprint.Current.IsAvailableAsync(true);
                            if (isFingerprintAvailable)
                            {
                                var rsp = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration(Language.BiometricAuthTitle, Language.BiometricAuthDesc)
                                {
                                    AllowAlternativeAuthentication = true,
                                    FallbackTitle = Language.BiometricAuthFallbackTitle,
                                });
                                // A cancelled or failed authentication shows an alert and leaves
                                // the status unchanged.
                                if (rsp.Authenticated)
                                {
                                    TradeViewModel.ChangeTradeStatusCommand.Execute(action.TargetTradeStaus);
                                }
                                else
                                {
                                    await DisplayAlert(Language.OperationFailed, Language.BiometricAuthCancelledDesc, Language.GotIt);
                                }
                            }
                            else
                            {
                                // Without available authentication the change is never executed;
                                // the user only gets this alert.
                                await DisplayAlert(Language.OperationFailed, Language.BiometricAuthFailedDesc, Language.GotIt);
                            }
                        }


                    }
                    else
                    {
                        await DisplayAlert(Language.OperationFailed, Language.ChangeTradeStatusCannotExecute, Language.GotIt);
                    }
                })
            .Click(sender, e);
        }
    }
}
