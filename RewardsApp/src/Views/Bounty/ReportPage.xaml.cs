/*
 * Shows a bounty report form bound to a DetailViewModel, and each time the page appears it builds
 * a SignalR hub connection that authenticates with the view model's access token. After the auth
 * ticket check, failed auth sends the user back, a network error only alerts, and otherwise the
 * connection listens for created reports and joins the bounty's group. A pushed report from the
 * current user clears the form and leaves the page. Disappearing stops and disposes the
 * connection, and submit clicks run the view model's report command.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.ViewModels.Bounty;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : ContentPage
    {
        /// <summary>
        /// Replaced on every appearance; OnDisappearing stops and disposes whichever instance it
        /// holds at that moment.
        /// </summary>
        private HubConnection connection;

        public DetailViewModel ReportViewModel { get; }

        public ReportPage()
        {
            InitializeComponent();

            ReportViewModel = resolver.GetInstance<DetailViewModel>();

            BindingContext = ReportViewModel;
            reportSubmitButton.Clicked += new ClickHandler(ReportSubmitButtonClicked).Click;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            connection = new HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl(Constants.BaseUri + "RewardsSignal", HttpTransportType.WebSockets, options =>
                {
                    // The delegate reads AccessToken each time the client asks for it, so a token
                    // refreshed by CheckAuthTicket below is used rather than the value present
                    // when the builder runs.
                    options.AccessTokenProvider = () =>
                    {
                        return Task.FromResult(ReportViewModel.AccessToken);
                    };
                })
                .AddNewtonsoftJsonProtocol()
                .Build();

            var authRes = await ReportViewModel.CheckAuthTicket();

            switch (authRes)
            {
                case AuthResult.NoAuth:
                    await DisplayAlert(Language.CheckAuthNoAuthTitle, Language.CheckAuthNoAuthDesc, Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                case AuthResult.RefreshFailed:
                    await DisplayAlert(Language.CheckAuthRefreshFailedTitle, Language.CheckAuthRefreshFailedDesc, Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                // Unlike the two auth failures, a network error keeps the user on the page, but
                // the connection is never started.
                case AuthResult.NetworkError:
                    await DisplayAlert(Language.CheckAuthNetworkErrorTitle, Language.CheckAuthNetworkErrorDesc, Language.GotIt);
                    break;
                default:
                    var bountyId = ReportViewModel.BountyInfo.Id?.ToString();

                    // With no bounty id there is no group to join, so the connection stays
                    // unstarted.
                    if (!string.IsNullOrEmpty(bountyId))
                    {
                        try
                        {
                            // The handler is registered before StartAsync so a message arriving
                            // right after joining the group is handled. The callback is marshalled
                            // to the main thread because it shows an alert and navigates.
                            connection.On<ReportInfo>("ReportCreated", (report) => Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Reports by other users in the same bounty group are ignored.
                                if (report.ReporterName == ReportViewModel.UserName)
                                {
                                    ReportViewModel.ReportContent = null;

                                    await DisplayAlert(Language.OperationSucceeded, Language.ReportSuccess, Language.GotIt);
                                    await Shell.Current.GoToAsync("..");
                                }
                            }));

                            await connection.StartAsync();
                            await connection.InvokeAsync("RegisterGroups", new List<string>() { bountyId });
                            // A reconnection gets a new connection id, which the server's groups do not hold.
                            connection.Reconnected += connectionId => connection.InvokeAsync("RegisterGroups", new List<string>() { bountyId });
                        }
                        catch (Exception)
                        {
                        }
                    }
                    break;
            }
        }

        protected override async void OnDisappearing()
        {
            try
            {
                // The local copy keeps the stop and dispose on one instance across both awaits.
                // Failures are swallowed, and the finally block still runs the base call.
                var currentConnection = connection;
                await currentConnection.StopAsync();
                await currentConnection.DisposeAsync();
            }
            catch (Exception)
            {
            }
            finally
            {
                base.OnDisappearing();
            }
        }

        private async void ReportSubmitButtonClicked(object sender, EventArgs e)
        {
            // When the command cannot run, the user gets an alert instead of a silent no-op.
            if (ReportViewModel.ReportBountyCommand.CanExecute(null))
            {
                ReportViewModel.ReportBountyCommand.Execute(null);
            }
            else
            {
                await DisplayAlert(Language.OperationFailed, Language.ReportCannotExecute, Language.GotIt);
            }
        }
    }
}
