/*
 * Runs a notifications page that lists the user's notifications and keeps the list current through
 * a SignalR hub connection. Each time the page appears it checks the sign-in state through the
 * view model. Only when that check passes and a user id is present does it register handlers for
 * server events, load the stored list, start the connection and join the user's server group. Each
 * pushed notification is inserted at the top of the bound collection on the UI thread. Taps and
 * header or swipe buttons go through the shared ClickHandler to view model commands, and the
 * connection is stopped and disposed when the page disappears.
 */
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.ViewModels.Home;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace RewardsApp.Views.Notification
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {
        /// <summary>
        /// Rebuilt on every OnAppearing, so OnDisappearing acts on the connection from the most
        /// recent appearance.
        /// </summary>
        private HubConnection connection;
        public HomeViewModel ViewModel { get; }
        public ClickHandler ClickHandler { get; }
        /// <summary>
        /// Sets up bindings and templates only; no connection is created until the page appears.
        /// </summary>
        public NotificationPage()
        {
            InitializeComponent();
            // Resolving the view model instance from the container
            ViewModel = resolver.GetInstance<HomeViewModel>();
            BindingContext = ViewModel;

            // Size the empty label to the actual device height.
            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Height is in pixels and Density converts it to device-independent units, e.g. 2400 /
            // 3 = 800, minus 250 gives a label 550 units tall.
            emptyLabel.HeightRequest = (mainDisplayInfo.Height / mainDisplayInfo.Density) - 250;


            // Lets the list view re-apply its sorting, grouping and filtering as items are
            // inserted into the bound collection at runtime.
            notificationList.DataSource.LiveDataUpdateMode = Syncfusion.DataSource.LiveDataUpdateMode.AllowDataShaping;
            // The swipe view with its delete tap, and the header with its two buttons.
            notificationList.RightSwipeTemplate = CreateDeleteSwipeTemplate();
            InitializeHeader();
            this.ClickHandler = new ClickHandler();
        }

        /// <summary>
        /// The connection is built before the auth check, but it is started only on the success
        /// path of the switch below.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            connection = new HubConnectionBuilder()
                   .WithUrl(Constants.BaseUri + "RewardsSignal", HttpTransportType.WebSockets, x =>
                   {
                       // The lambda reads ViewModel.AccessToken each time the client asks for a
                       // token, such as at start and on reconnect, so a refreshed token is picked
                       // up without rebuilding the connection.
                       x.AccessTokenProvider = () => Task.FromResult(ViewModel.AccessToken);
                   })
                   .WithAutomaticReconnect().AddNewtonsoftJsonProtocol().Build();

            // Any result other than the three handled cases falls to default, which is the only
            // branch that connects.
            AuthResult result =await ViewModel.CheckAuthTicket();
            switch (result)
            {
                case AuthResult.NoAuth:
                    // DisplayAlert returns true when the Login button is chosen; choosing GotIt
                    // leaves the user on this page.
                    if(await DisplayAlert(Language.CheckAuthNoAuthTitle, Language.CheckAuthNoAuthDesc, Language.Login, Language.GotIt))
                    {
                        await Shell.Current.GoToAsync("SignInPage");
                    }
                    break;
                case AuthResult.RefreshFailed:
                    if (await DisplayAlert(Language.CheckAuthRefreshFailedTitle, Language.CheckAuthRefreshFailedDesc, Language.Login, Language.GotIt))
                    {
                        await Shell.Current.GoToAsync("SignInPage");
                    }
                    break;
                case AuthResult.NetworkError:
                    // Offers only one button, so there is no route to sign-in here.
                    await DisplayAlert(Language.CheckAuthNetworkErrorTitle, Language.CheckAuthNetworkErrorDesc, Language.GotIt);
                    break;
                default:
                    string userId = ViewModel.UserId;
                    // With no user id there are no live updates, and the stored list is not loaded
                    // either.
                    if (!string.IsNullOrEmpty(userId))
                    {
                        try
                        {
                            // Hub callbacks arrive off the UI thread, so the insert into the bound
                            // collection is marshalled to the main thread. Index 0 keeps the
                            // newest notification on top, and the empty-state flag is cleared
                            // because the list now has at least one item.
                            connection.On<Models.Notification>("TradeStatusChanged", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));

                            connection.On<Models.Notification>("TradeStarted", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));

                            connection.On<Models.Notification>("BountyAccepted", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));

                            connection.On<Models.Notification>("BountyAcceptionCanceled", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));

                            connection.On<Models.Notification>("BountyAcceptionRejected", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));
                            connection.On<Models.Notification>("ReportAccepted", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));

                            connection.On<Models.Notification>("ReportRejected", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));

                            connection.On<Models.Notification>("BountyStarted", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));

                            connection.On<Models.Notification>("BountyExpired", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));

                            connection.On<Models.Notification>("BountyAuditFail", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));

                            connection.On<Models.Notification>("BountyAuditPass", (data) => Device.BeginInvokeOnMainThread(() => {
                                ViewModel.Notifications.Insert(0, data);
                                ViewModel.ShowNotificationEmptyContent = false;
                            }));
                            // The stored list is requested before the connection starts.
                            ViewModel.GetNotificationsCommand.Execute(null);
                            // All handlers are registered before this call, so a message that
                            // arrives as soon as the connection opens already has a handler.
                            await connection.StartAsync();

                            // Sends the user id to the server, which groups this connection under
                            // it so that events for this user reach it.
                            await connection.InvokeAsync("RegisterGroups", new List<string> { userId });
                            // A reconnection gets a new connection id, which the server's groups do not hold.
                            connection.Reconnected += connectionId => connection.InvokeAsync("RegisterGroups", new List<string> { userId });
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
                var currentConnection = connection;
                // The field is copied first so that the await cannot end up stopping a different
                // connection if the field is replaced meanwhile; it is stopped before it is
                // disposed.
                await currentConnection.StopAsync();
                await currentConnection.DisposeAsync();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs whether or not stopping the connection throws.
                base.OnDisappearing();
            }
        }

        /// <summary>
        /// The action is set on the shared ClickHandler and then fired at once with this tap's
        /// sender and arguments.
        /// </summary>
        private void GotoBountyDetail(object sender, ItemTappedEventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                // Only record rows are handled; taps on any other item type do nothing.
                if (ev is ItemTappedEventArgs args && args.ItemType == ItemType.Record)
                {
                    if (args.ItemData is Models.Notification data)
                    {
                        if (!data.IsRead)
                        {
                            // IsRead is set locally before the server call, so the row shows as
                            // read straight away. A null Id is sent as 0 through
                            // GetValueOrDefault.
                            data.IsRead = true;
                            if (ViewModel.MarkOneAsReadCommand.CanExecute(data.Id.GetValueOrDefault()))
                            {
                                ViewModel.MarkOneAsReadCommand.Execute(data.Id.GetValueOrDefault());
                            }
                        }
                        // The two real-name audit types are excluded from navigation; every other
                        // type opens DetailPage with the notification's BountyId.
                        if (data.NotificationType != "RealNameAuditPassed" && data.NotificationType != "RealNameAuditRejected")
                        {
                            await Shell.Current.GoToAsync($"DetailPage?id={data.BountyId}");
                        }
                    }
                }
            }).Click(sender, e);
        }

        // Method to delete a single notification
        private void DeleteOneMessageButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                // The sender is the delete label in the swipe template, and its BindingContext is
                // the notification on that row.
                if (s is Label label && label.BindingContext is Models.Notification data)
                {
                    if (ViewModel.DeleteOneNotificationCommand.CanExecute((data.Id.GetValueOrDefault())))
                    {
                        // The command removes the row once the server has deleted it.
                        ViewModel.DeleteOneNotificationCommand.Execute((data.Id.GetValueOrDefault()));
                    }
                    else
                    {
                        // When the command cannot run, the row stays in the list and the user is
                        // told why.
                        await DisplayAlert(Language.OperationFailed, Language.DeleteOneMsgCannotExecute, Language.GotIt);
                    }

                    // Closes the open swipe view whether the delete went ahead or not.
                    notificationList.ResetSwipe();
                }
            }).Click(sender, e);
        }

        // Method for deleting all notifications
        private void DeleteAllNotificationsButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                // When the command cannot run, the list is left unchanged and an alert explains
                // it.
                if (ViewModel.DeleteAllNotificationsCommand.CanExecute(null))
                {
                    ViewModel.DeleteAllNotificationsCommand.Execute(null);
                }
                else
                {
                    await DisplayAlert(Language.OperationFailed, Language.DeleteAllMsgsCannotExecute, Language.GotIt);
                }
            }).Click(sender, e);
        }

        // Method for marking all notifications as read
        private void MarkAllAsReadButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                // As with delete-all, a command that cannot run leads to an alert instead of a
                // change.
                if (ViewModel.MarkAllAsReadCommand.CanExecute(null))
                {
                    ViewModel.MarkAllAsReadCommand.Execute(null);
                }
                else
                {
                    await DisplayAlert(Language.OperationFailed, Language.MarkAllAsReadCannotExecute, Language.GotIt);
                }
            }).Click(sender, e);
        }
    }
}
