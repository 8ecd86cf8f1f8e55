/*
 * Shows a bounty's comments in a Syncfusion list, grouped by calendar day and sorted newest first,
 * and keeps the list live over a SignalR hub. Each time the page appears, it builds a fresh hub
 * connection and checks authentication through the view model. If that succeeds, it subscribes to
 * pushed comments, loads the existing ones, starts the connection and joins the bounty's group.
 * Posting is allowed only while that connection is connected, and the connection is stopped and
 * disposed when the page disappears. All three steps share the connection field, so OnAppearing
 * has to run before posting or disappearing touch it.
 */
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Http.Connections.Client;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using RewardsApp.Models;
using RewardsApp.ViewModels.Bounty;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class CommentsPage : ContentPage
    {
        /// <summary>
        /// Replaced with a new connection on every appearance; the post handler reads it, and
        /// OnDisappearing tears it down.
        /// </summary>
        private HubConnection connection;

        public DetailViewModel CommentsViewModel { get; }

        public ClickHandler ClickHandler { get; }

        public CommentsPage()
        {
            InitializeComponent();
            ControlTemplate = CreateCommentsControlTemplate();
            ListView.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            ListView.ItemTemplate = new DataTemplate(new CommentItemTemplate { parentValues = new object[] { ListView, this } }.LoadDataTemplate);

            CommentsViewModel = resolver.GetInstance<DetailViewModel>();

            // The XAML bindings resolve against the view model, not the page itself.
            BindingContext = CommentsViewModel;

            ClickHandler = new ClickHandler();

            // Groups by the date part of the parsed comment time, so comments at 09:15 and 21:40
            // on the same day share one header. A CommentTime that DateTime.Parse cannot read
            // throws here.
            this.ListView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "CommentTime",
                KeySelector = (object obj) =>
                {
                    var commentTime = (obj as BountyComment).CommentTime;
                    return DateTime.Parse(commentTime).Date;
                }
            });

            // Newest first, which matches pushed comments being inserted at index 0.
            this.ListView.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor()
            {
                PropertyName = "CommentTime",
                Direction = ListSortDirection.Descending,
            });

            // Lets the data source re-apply grouping and sorting when items are added to the
            // underlying collection, so a pushed comment lands under its day in order.
            this.ListView.DataSource.LiveDataUpdateMode = LiveDataUpdateMode.AllowDataShaping;
           
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            connection = new HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl($"{Constants.BaseUri}RewardsSignal", HttpTransportType.WebSockets, x =>
                {
                    // The token is read from the view model when the client asks for it. Because
                    // CheckAuthTicket runs before StartAsync, a token refreshed by that check is
                    // the one sent.
                    x.AccessTokenProvider = () => Task.FromResult(CommentsViewModel.AccessToken);
                })
                .AddNewtonsoftJsonProtocol()
                .Build();

            var authResult = await CommentsViewModel.CheckAuthTicket();

            // NoAuth and RefreshFailed alert and then navigate back one level. NetworkError only
            // alerts and stays on the page without connecting. Any other result goes on to
            // connect.
            switch (authResult)
            {
                case AuthResult.NoAuth:
                    await DisplayAlert(RewardsApp.Resources.Language.CheckAuthNoAuthTitle, RewardsApp.Resources.Language.CheckAuthNoAuthDesc, RewardsApp.Resources.Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                case AuthResult.RefreshFailed:
                    await DisplayAlert(RewardsApp.Resources.Language.CheckAuthRefreshFailedTitle, RewardsApp.Resources.Language.CheckAuthRefreshFailedDesc, RewardsApp.Resources.Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                case AuthResult.NetworkError:
                    await DisplayAlert(RewardsApp.Resources.Language.CheckAuthNetworkErrorTitle, RewardsApp.Resources.Language.CheckAuthNetworkErrorDesc, RewardsApp.Resources.Language.GotIt);
                    break;
                default:
                    var bountyId = CommentsViewModel.BountyInfo.Id?.ToString();
                    // Without a bounty id there is no group to join, so the connection is never
                    // started.
                    if (!string.IsNullOrEmpty(bountyId))
                    {
                        //comment was posted
                        try
                        {
                            // Registered before StartAsync so no comment pushed right after
                            // joining is missed. Hub callbacks do not arrive on the UI thread, so
                            // the insert into the bound collection is marshalled to the main
                            // thread.
                            connection.On<BountyComment>("CommentPosted", (data) => Device.BeginInvokeOnMainThread(() =>
                            {
                                CommentsViewModel.BountyComments.Insert(0, data);
                            }));

                            CommentsViewModel.GetBountyCommentsCommand.Execute(null);
                            await connection.StartAsync();
                            // Joins only this bounty's group, so only its CommentPosted messages
                            // reach this page.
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

        private void PostCommentButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                // A post needs a live hub connection. If the command's CanExecute rejects it, a
                // content error alert is shown; if the hub is not connected, a SignalR error alert
                // is shown.
                if (connection.State == HubConnectionState.Connected)
                {
                    if (CommentsViewModel.PostCommentCommand.CanExecute(null))
                    {
                        CommentsViewModel.PostCommentCommand.Execute(null);
                    }
                    else
                    {
                        await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.CommentContentError, RewardsApp.Resources.Language.GotIt);
                    }
                }
                else
                {
                    await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.ChatSignalrError, RewardsApp.Resources.Language.GotIt);
                }
            }).Click(sender, e);
        }

        protected async override void OnDisappearing()
        {
            try
            {
                // The local copy keeps stop and dispose aimed at this appearance's connection,
                // even if the field is reassigned while they are awaited.
                var currentConnection = connection;
                await currentConnection.StopAsync();
                await currentConnection.DisposeAsync();
            }
            catch (Exception)
            {
                //Ignore fails to dispose. It wasn't started in the first place
            }
            finally
            {
                // Runs in finally so the base handler is called even when stopping or disposing
                // throws.
                base.OnDisappearing();
            }
        }      
    }
}
