/*
 * Shows one bounty's details on a Shell page, with actions to accept it or, when opened for audit,
 * to pass or reject it. Shell query values fill BountyId and Source. Each time the page appears it
 * builds a SignalR hub connection, checks the user's auth ticket through the view model, and then
 * loads the bounty's details and images. Outside the audit flow it also joins the bounty's server
 * group and reloads the details when events arrive. The connection is stopped and disposed when
 * the page disappears, and changes to the view model's state properties recolor the state labels.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.ViewModels.Bounty;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(BountyId), "id")]
    [QueryProperty(nameof(Source), "src")]
    [Preserve(AllMembers = true)]
    public partial class DetailPage : ContentPage
    {
        /// <summary>
        /// One resolver is shared by every instance of the page; each constructor asks it for its
        /// own DetailViewModel.
        /// </summary>
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;
        public DetailViewModel DetailViewModel { get; }
        /// <summary>
        /// Shell fills this from the "id" query value. OnAppearing uses it as the SignalR group
        /// name and as the argument to the load and audit commands.
        /// </summary>
        public string BountyId { get; set; }
        /// <summary>
        /// Filled from the "src" query value; only the exact string "audit" changes behaviour.
        /// </summary>
        public string Source { get; set; }

        public ClickHandler ClickHandler { get; }

        public DetailPage()
        {
            InitializeComponent();
            ControlTemplate = new ControlTemplate(new ActionsTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate);

            DetailViewModel = resolver.GetInstance<DetailViewModel>();
            // XAML bindings resolve against the resolved view model, so the labels and lists show
            // its properties.
            BindingContext = DetailViewModel;

            ClickHandler = new ClickHandler();

            // UpdateUI reacts only to ExecuteState and AuditState and ignores every other property
            // name.
            DetailViewModel.PropertyChanged += UpdateUI;
            DetailViewModel.PropertyChanged += DetailViewModelPropertyChange;

            // Lets the image list react to changes in its bound items rather than only to items
            // being added or removed.
            ImageList.DataSource.IsDynamicBound = true;
            ImageList.DataSource.LiveDataUpdateMode = Syncfusion.DataSource.LiveDataUpdateMode.AllowSummaryUpdate;
        }

        void UpdateUI(object sender, PropertyChangedEventArgs e)
        {
            // Label colors are set inside a main-thread call, so the handler can run on any thread
            // that raises PropertyChanged.
            Device.BeginInvokeOnMainThread(() =>
            {
                switch (e.PropertyName)
                {
                    case nameof(DetailViewModel.ExecuteState):
                        // For example, BountyAccepted gives OrangeRed, while UnStarted, Started
                        // and any unlisted value fall through to DodgerBlue.
                        switch (DetailViewModel.ExecuteState)
                        {
                            case BountyExecuteState.BountyCompleted:
                                BountyStateEditor.TextColor = Color.ForestGreen;
                                break;
                            case BountyExecuteState.BountyAccepted:
                                BountyStateEditor.TextColor = Color.OrangeRed;
                                break;
                            case BountyExecuteState.BountyExpired:
                                BountyStateEditor.TextColor = Color.Gray;
                                break;
                            case BountyExecuteState.BountyUnStarted:
                            case BountyExecuteState.BountyStarted:
                            default:
                                BountyStateEditor.TextColor = Color.DodgerBlue;
                                break;
                        }
                        break;

                    case nameof(DetailViewModel.AuditState):
                        // AuditPassed gives green and AuditRejected gives orange-red; both
                        // authorized states and any other value give DodgerBlue.
                        switch (DetailViewModel.AuditState)
                        {
                            case BountyAuditState.AuditPassed:
                                BountyAuditStateEditor.TextColor = Color.ForestGreen;
                                break;
                            case BountyAuditState.AuditRejected:
                                BountyAuditStateEditor.TextColor = Color.OrangeRed;
                                break;
                            case BountyAuditState.AuditUnAuthorized:
                            case BountyAuditState.AuditAuthorized:
                            default:
                                BountyAuditStateEditor.TextColor = Color.DodgerBlue;
                                break;
                        }
                        break;
                }
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // A fresh connection is built on every appearance and replaces the field. It uses
            // WebSockets only and reconnects automatically.
            connection = new Microsoft.AspNetCore.SignalR.Client.HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl(Constants.BaseUri + "RewardsSignal", Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets, x =>
                {
                    // The token is read each time the client asks for it, not captured now.
                    // StartAsync runs after CheckAuthTicket, so it gets any token refreshed by
                    // that check.
                    x.AccessTokenProvider = () =>
                    {
                        return System.Threading.Tasks.Task.FromResult(DetailViewModel.AccessToken);
                    };
                }).AddNewtonsoftJsonProtocol().Build();

            // NoAuth and RefreshFailed show an alert and navigate back. NetworkError shows an
            // alert but stays on the page with nothing loaded. Any other result loads the bounty.
            switch (await DetailViewModel.CheckAuthTicket())
            {
                case AuthResult.NoAuth:
                    await DisplayAlert(Language.CheckAuthNoAuthTitle, Language.CheckAuthNoAuthDesc, Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;

                case AuthResult.RefreshFailed:
                    await DisplayAlert(Language.CheckAuthRefreshFailedTitle, Language.CheckAuthRefreshFailedDesc, Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;

                case AuthResult.NetworkError:
                    await DisplayAlert(Language.CheckAuthNetworkErrorTitle, Language.CheckAuthNetworkErrorDesc, Language.GotIt);
                    break;

                default:
                    // For example, Source "audit" gives ShowAuditButtons true; a null or any other
                    // Source gives false.
                    var commandArgs = new GetBountyDetailCommandArgs()
                    {
                        BountyId = BountyId,
                        ShowAuditButtons = Source == "audit"
                    };

                    // In the audit view the connection is built but never started, so no server
                    // events reach it.
                    if (!commandArgs.ShowAuditButtons)
                    {
                        try
                        {
                            // All three events reuse the same commandArgs and reload the details
                            // on the main thread, without the CanExecute check used for the first
                            // load.
                            connection.On("BountyAccepted", () => Device.BeginInvokeOnMainThread(() =>
                            {
                                DetailViewModel.GetBountyDetailCommand.Execute(commandArgs);
                            }));

                            connection.On("BountyStarted", () => Device.BeginInvokeOnMainThread(() =>
                            {
                                DetailViewModel.GetBountyDetailCommand.Execute(commandArgs);
                            }));

                            connection.On("BountyExpired", () => Device.BeginInvokeOnMainThread(() =>
                            {
                                DetailViewModel.GetBountyDetailCommand.Execute(commandArgs);
                            }));

                            // The handlers are registered before the start, so no event sent after
                            // the connection opens is missed.
                            await connection.StartAsync();

                            // Joins the group named by this bounty's id, so server events for the
                            // bounty reach this client.
                            await connection.InvokeAsync("RegisterGroups", new List<string> { BountyId });
                            // A reconnection gets a new connection id, which the server's groups do not hold.
                            connection.Reconnected += connectionId => connection.InvokeAsync("RegisterGroups", new List<string> { BountyId });
                        }
                        catch (Exception) { }
                    }

                    // This runs after the try block, so the details and images still load once
                    // even if connecting or registering threw and the exception was swallowed.
                    if (DetailViewModel.GetBountyDetailCommand.CanExecute(commandArgs)) { DetailViewModel.GetBountyDetailCommand.Execute(commandArgs); }
                    if (DetailViewModel.GetBountyImageCommand.CanExecute(BountyId)) { DetailViewModel.GetBountyImageCommand.Execute(BountyId); }

                    break;
            }
        }

        protected override async void OnDisappearing()
        {
            try
            {
                // The field is copied into a local so that a later OnAppearing, which replaces the
                // field, cannot make this method stop the newer connection.
                var currentConnection = connection;

                // Any failure while stopping or disposing is swallowed, and base.OnDisappearing
                // runs in every case after these awaits.
                await currentConnection.StopAsync();
                await currentConnection.DisposeAsync();
            }
            catch (Exception) { }
            finally { base.OnDisappearing(); }
        }

        void BountyAcceptButtonClicked(object sender, EventArgs e)
        {
            // Each button handler passes its async work to the shared ClickHandler and then runs
            // it with the original sender and event args.
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                // Availability is checked before the confirmation dialog, so a disabled accept
                // never prompts the user.
                if (DetailViewModel.AcceptBountyCommand.CanExecute(null))
                {
                    if (await DisplayAlert(Language.BountyAcceptConfirmTitle, Language.BountyAcceptConfirmContent, Language.OKText, Language.CancelText))
                    {
                        // Passing true also counts a device passcode as available. The request
                        // below allows that fallback too.
                        if (await CrossFingerprint.Current.IsAvailableAsync(true))
                        {
                            if ((await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration(Language.BiometricAuthTitle, Language.BiometricAuthDesc) { AllowAlternativeAuthentication = true, FallbackTitle = Language.BiometricAuthFallbackTitle })).Authenticated)
                            {
                                // The view model command is run only after the user confirms and
                                // the biometric check succeeds.
                                DetailViewModel.AcceptBountyCommand.Execute(null);
                            }
                            else
                            {
                                // Shown when authentication was not successful; a missing
                                // biometric method gives the other message below.
                                await DisplayAlert(Language.OperationFailed, Language.BiometricAuthCancelledDesc, Language.GotIt);
                            }
                        }
                        else
                        {
                            await DisplayAlert(Language.OperationFailed, Language.BiometricAuthFailedDesc, Language.GotIt);
                        }
                    }
                }
                else
                {
                    await DisplayAlert(Language.OperationFailed, Language.BountyAcceptDisabled, Language.GotIt);
                }
            }).Click(sender, e);
        }

        void CheckAcceptersButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                // A relative route, so the accepters page is pushed onto the current navigation
                // stack.
                await Shell.Current.GoToAsync("AcceptersPage");
            }).Click(sender, e);
        }

        void BountyAuditPass(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                // Unlike accept, the user confirms first and CanExecute is checked afterwards;
                // cancelling the dialog does nothing.
                if (await DisplayAlert(Language.OperationConfirmation, Language.AuditPassConfirmationContent, Language.OKText, Language.CancelText))
                {
                    if (DetailViewModel.EmployeeAuditPassCommand.CanExecute(BountyId))
                    {
                        DetailViewModel.EmployeeAuditPassCommand.Execute(BountyId);
                    }
                    else
                    {
                        await DisplayAlert(Language.OperationFailed, Language.AuditPassCannotExecute, Language.GotIt);
                    }
                }
            }).Click(sender, e);
        }

        void BountyAuditFail(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                // Same order as audit pass: the user confirms first, then CanExecute is checked
                // with the bounty id.
                if (await DisplayAlert(Language.OperationConfirmation, Language.AuditRejectConfirmationContent, Language.OKText, Language.CancelText))
                {
                    if (DetailViewModel.EmployeeAuditRejectCommand.CanExecute(BountyId))
                    {
                        DetailViewModel.EmployeeAuditRejectCommand.Execute(BountyId);
                    }
                    else
                    {
                        await DisplayAlert(Language.OperationFailed, Language.AuditRejectCannotExecute, Language.GotIt);
                    }
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Shared by OnAppearing, which creates it, and OnDisappearing, which stops and disposes
        /// it. It stays null until the page first appears.
        /// </summary>
        Microsoft.AspNetCore.SignalR.Client.HubConnection connection;
    }
}
