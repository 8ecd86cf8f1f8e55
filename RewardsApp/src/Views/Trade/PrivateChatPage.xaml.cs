/*
 * Runs a private chat page for one trade, showing its messages grouped by day and receiving new
 * ones live over a SignalR hub connection. Each time the page appears it builds a new connection,
 * checks authentication and, only on success and with a trade id, loads the existing messages,
 * starts the connection and joins the trade's group. Pushed messages are put into the view model's
 * message collection that the list displays, and leaving the page stops and disposes that
 * connection. Posting is allowed only while the connection reports Connected.
 */
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.ViewModels.Trade;
using Syncfusion.DataSource;
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivateChatPage : ContentPage
    {
        private HubConnection connection;
        public TradeViewModel TradeViewModel { get; }
        public ClickHandler ClickHandler { get; }

        public PrivateChatPage()
        {
            InitializeComponent();

            TradeViewModel = resolver.GetInstance<TradeViewModel>();
            BindingContext = TradeViewModel;

            ClickHandler = new ClickHandler();

            ListView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "ChatTime",
                KeySelector = (obj) =>
                {
                    // Groups by the calendar day of the parsed ChatTime string, so messages from
                    // 09:00 and 23:00 on one day share a header.
                    return DateTime.Parse(((TradeChatMessage)obj).ChatTime).Date;
                }
            });

            ListView.DataSource.SortDescriptors.Add(new SortDescriptor
            {
                PropertyName = "ChatTime",
                Direction = ListSortDirection.Descending
            });
            // Lets items inserted later be regrouped and re-sorted in place instead of appearing
            // where they were inserted.
            ListView.DataSource.LiveDataUpdateMode = LiveDataUpdateMode.AllowDataShaping;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            
            connection = new HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl(Constants.BaseUri + "RewardsSignal", HttpTransportType.WebSockets, (x) =>
                {
                    // The lambda reads AccessToken when the connection asks for it, so a token
                    // refreshed by CheckAuthTicket below is still used by StartAsync.
                    x.AccessTokenProvider = () =>
                    {
                        return System.Threading.Tasks.Task.FromResult(TradeViewModel.AccessToken);
                    };
                })
                .AddNewtonsoftJsonProtocol()
                .Build();

            AuthResult authResult = await TradeViewModel.CheckAuthTicket();
            switch (authResult)
            {
                // No auth and a failed refresh both navigate back, but a network error leaves the
                // user on the page without a connection.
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
                    string tradeId = TradeViewModel.Trade.Id?.ToString();
                    if (!string.IsNullOrEmpty(tradeId))
                    {
                        try
                        {
                            // The handler is registered before StartAsync so no message that
                            // arrives right after connecting is lost; it marshals to the main
                            // thread because the bound collection drives the UI.
                            connection.On<TradeChatMessage>("TradeChatPosted", (data) => Device.BeginInvokeOnMainThread(() =>
                            {
                                TradeViewModel.TradeChatMessages.Insert(0, data);
                            }));

                            // History is requested before the connection starts, so live messages
                            // can arrive while it is still loading.
                            TradeViewModel.GetTradeChatMessagesCommand.Execute(null);
                            await connection.StartAsync();

                            List<string> groupNames = new List<string>() { tradeId };
                            // The group list holds only this trade's id, so the server pushes only
                            // this trade's chat.
                            await connection.InvokeAsync("RegisterGroups", groupNames);
                            // A reconnection gets a new connection id, which the server's groups do not hold.
                            connection.Reconnected += connectionId => connection.InvokeAsync("RegisterGroups", groupNames);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    break;
            }

        }

        protected async override void OnDisappearing()
        {
            try
            {
                // Copied to a local so that a later OnAppearing assigning a new connection cannot
                // change which one these awaits stop and dispose.
                HubConnection currentConnection = connection;
                await currentConnection.StopAsync();
                await currentConnection.DisposeAsync();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // In finally so the base handler runs even if stopping or disposing throws.
                base.OnDisappearing();
            }
        }

        private void PostChatButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                // A post is attempted only over a live connection; otherwise the SignalR error
                // alert is shown instead.
                if (connection.State == HubConnectionState.Connected)
                {
                    if (TradeViewModel.PostChatCommand.CanExecute(TradeViewModel.NewChat))
                        TradeViewModel.PostChatCommand.Execute(TradeViewModel.NewChat);
                    else
                        await DisplayAlert(Language.OperationFailed, Language.TradePrivateChatCannotExecute, Language.GotIt);
                }
                else
                    await DisplayAlert(Language.OperationFailed, Language.ChatSignalrError, Language.GotIt);
            }).Click(sender, e);
        }
    }
}
