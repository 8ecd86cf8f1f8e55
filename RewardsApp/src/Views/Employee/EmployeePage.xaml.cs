/*
 * Hosts the employee screen's four tabs (orders, reports, bounty audit, real-name audit) and keeps
 * them live through a SignalR hub connection. The constructor resolves one view model per tab and
 * binds it. OnAppearing checks the login through OrderViewModel, copies its credentials into the
 * other three view models, and registers push handlers that insert or update items in their
 * collections. It then loads each list, starts the connection and joins a server group.
 * OnDisappearing stops and disposes the connection, so each appearance builds a fresh one. The
 * button and tap handlers route row actions to view-model commands or Shell navigation.
 */
using RewardsApp.Models;
using RewardsApp.ViewModels.Employee;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace RewardsApp.Views.Employee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class EmployeePage : ContentPage
    {
        /// <summary>
        /// Replaced on every OnAppearing and torn down in OnDisappearing; the handlers registered
        /// on it live only as long as that one connection.
        /// </summary>
        private HubConnection connection;

        /// <summary>
        /// Holds the authoritative login state (ids, tokens, role) that OnAppearing copies into the
        /// other view models and that the hub's token provider reads.
        /// </summary>
        public OrderViewModel OrderViewModel { get; }

        public ReportViewModel ReportViewModel { get; }

        public AuditViewModel AuditViewModel { get; }

        public RealNameAuditViewModel RealNameAuditViewModel { get; }

        /// <summary>
        /// Every button and tap handler below routes its work through this one instance by setting
        /// an action and then calling Click.
        /// </summary>
        public ClickHandler ClickHandler { get; }

        /// <summary>
        /// InitializeComponent must run first so the named tab fields exist before their
        /// BindingContext is set below.
        /// </summary>
        public EmployeePage()
        {
            InitializeComponent();

            // Three of the four view models get a PropertyChanged hook that turns a non-empty
            // ErrorMessage into an alert; RealNameAuditViewModel is resolved without one.
            OrderViewModel = resolver.GetInstance<OrderViewModel>();
            OrderViewModel.PropertyChanged += ShowOrderError;
            ReportViewModel = resolver.GetInstance<ReportViewModel>();
            ReportViewModel.PropertyChanged += ShowReportError;
            AuditViewModel = resolver.GetInstance<AuditViewModel>();
            AuditViewModel.PropertyChanged += ShowAuditError;
            RealNameAuditViewModel = resolver.GetInstance<RealNameAuditViewModel>();

            ordersTab.BindingContext = OrderViewModel;
            reportsTab.BindingContext = ReportViewModel;
            auditTab.BindingContext = AuditViewModel;
            realNameAuditTab.BindingContext = RealNameAuditViewModel;
            ClickHandler = new ClickHandler();
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page cannot be left that way;
        /// leaving happens through the GoToAsync("..") calls in OnAppearing or through navigation
        /// elsewhere.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// async void, so exceptions thrown outside the try block below are not observed by the
        /// caller; control returns to Xamarin at the first await.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Built before the auth check, but nothing is sent until StartAsync; WebSockets is the
            // only transport allowed, and automatic reconnect is enabled.
            connection = new HubConnectionBuilder()
                .WithAutomaticReconnect()
                .WithUrl(Constants.BaseUri + "RewardsSignal", Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets, x =>
                {
                    // The token is read each time the connection negotiates, not captured here, so
                    // a token refreshed by CheckAuthTicket is the one StartAsync uses.
                    x.AccessTokenProvider = () => Task.FromResult(OrderViewModel.AccessToken);
                })
                .AddNewtonsoftJsonProtocol()
                .Build();

            // Decides whether the page may load at all; every case except the three failures below
            // falls to the default branch.
            var result = await OrderViewModel.CheckAuthTicket();

            switch (result)
            {
                // With no login the alert is shown and Shell pops back one level, so none of the
                // handlers or lists below are set up.
                case AuthResult.NoAuth:
                    await DisplayAlert(RewardsApp.Resources.Language.CheckAuthNoAuthTitle, RewardsApp.Resources.Language.CheckAuthNoAuthDesc, RewardsApp.Resources.Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                // A failed refresh is treated like no login: alert, then pop back.
                case AuthResult.RefreshFailed:
                    await DisplayAlert(RewardsApp.Resources.Language.CheckAuthRefreshFailedTitle, RewardsApp.Resources.Language.CheckAuthRefreshFailedDesc, RewardsApp.Resources.Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                // On a network error the page stays open but nothing is loaded or connected; the
                // lists stay as they were until the page appears again.
                case AuthResult.NetworkError:
                    await DisplayAlert(RewardsApp.Resources.Language.CheckAuthNetworkErrorTitle, RewardsApp.Resources.Language.CheckAuthNetworkErrorDesc, RewardsApp.Resources.Language.GotIt);
                    break;
                default:
                    // The other view models make their own server calls, so each needs the same
                    // identity and tokens; this copy reflects the values at this moment only.
                    ReportViewModel.UserId = OrderViewModel.UserId;
                    ReportViewModel.UserName = OrderViewModel.UserName;
                    ReportViewModel.RefreshToken = OrderViewModel.RefreshToken;
                    ReportViewModel.AccessToken = OrderViewModel.AccessToken;
                    ReportViewModel.IsEmployee = OrderViewModel.IsEmployee;

                    AuditViewModel.UserId = OrderViewModel.UserId;
                    AuditViewModel.UserName = OrderViewModel.UserName;
                    AuditViewModel.RefreshToken = OrderViewModel.RefreshToken;
                    AuditViewModel.AccessToken = OrderViewModel.AccessToken;
                    AuditViewModel.IsEmployee = OrderViewModel.IsEmployee;

                    RealNameAuditViewModel.UserId = OrderViewModel.UserId;
                    RealNameAuditViewModel.UserName = OrderViewModel.UserName;
                    RealNameAuditViewModel.RefreshToken = OrderViewModel.RefreshToken;
                    RealNameAuditViewModel.AccessToken = OrderViewModel.AccessToken;
                    RealNameAuditViewModel.IsEmployee = OrderViewModel.IsEmployee;

                    // Handling different notifications
                    try
                    {
                        // Handlers are registered before the lists load and before StartAsync, so
                        // no pushed message can arrive without a handler. Each runs on the main
                        // thread because the bound collections drive the UI. Null fields in the
                        // pushed bounty are defaulted: Id to its default, Amount to 0, Managed and
                        // TargetMany to false, and a null or empty Location to a one-item
                        // collection holding a fixed default place. Any exception in this block,
                        // including from StartAsync, is swallowed.
                        connection.On<BountyInfo>("BountyCreated", (data) => Device.BeginInvokeOnMainThread(() =>
                        {
                            AuditViewModel.AuditingBounties.Insert(0, new SearchResult
                            {
                                Id = data.Id ?? default,
                                Title = data.Title,
                                Amount = (double?)data.Amount ?? 0,
                                Location = (data.Location == null || !data.Location.Any()) ? new ObservableCollection<object>() { "中国" } : new ObservableCollection<object>(data.Location),
                                Description = data.Description,
                                Managed = data.Managed ?? false,
                                TargetMany = data.TargetMany ?? false,
                            });
                        }));

                        // Inserted at index 0 so the newest order shows first; no duplicate check
                        // is made against orders already loaded.
                        connection.On<OrderInfo>("OrderCreated", (data) => Device.BeginInvokeOnMainThread(() =>
                        {
                            OrderViewModel.Orders.Insert(0, data);
                        }));

                        // Updates the first local order with the same Id in place; an order not in
                        // the loaded list is ignored. The UI changes only if OrderInfo raises
                        // change notifications for these properties.
                        connection.On<OrderInfo>("OrderAssigned", (data) => Device.BeginInvokeOnMainThread(() =>
                        {
                            var item = OrderViewModel.Orders.FirstOrDefault(x => x.Id == data.Id);
                            if (item != null)
                            {
                                item.EmployeeName = data.EmployeeName;
                                item.UpdateTime = data.UpdateTime;
                                item.Status = "EmployeeAssigned";
                            }
                        }));

                        // Same lookup as above; only the time and status change, the employee name
                        // is kept.
                        connection.On<OrderInfo>("OrderFinished", (data) => Device.BeginInvokeOnMainThread(() =>
                        {
                            var item = OrderViewModel.Orders.FirstOrDefault(x => x.Id == data.Id);
                            if (item != null)
                            {
                                item.UpdateTime = data.UpdateTime;
                                item.Status = "Finished";
                            }
                        }));

                        // Same pattern, setting the status to Canceled.
                        connection.On<OrderInfo>("OrderCanceled", (data) => Device.BeginInvokeOnMainThread(() =>
                        {
                            var item = OrderViewModel.Orders.FirstOrDefault(x => x.Id == data.Id);
                            if (item != null)
                            {
                                item.UpdateTime = data.UpdateTime;
                                item.Status = "Canceled";
                            }
                        }));

                        // Mirrors OrderCreated for reports: newest first, no duplicate check.
                        connection.On<ReportInfo>("ReportCreated", (data) => Device.BeginInvokeOnMainThread(() =>
                        {
                            ReportViewModel.Reports.Insert(0, data);
                        }));

                        // Mirrors OrderAssigned for reports; unknown ids are ignored.
                        connection.On<ReportInfo>("ReportAssigned", (data) => Device.BeginInvokeOnMainThread(() =>
                        {
                            var item = ReportViewModel.Reports.FirstOrDefault(x => x.Id == data.Id);
                            if (item != null)
                            {
                                item.EmployeeName = data.EmployeeName;
                                item.UpdateTime = data.UpdateTime;
                                item.Status = "EmployeeAssigned";
                            }
                        }));

                        // Only UpdateTime and Status change; a report missing from the local list
                        // is ignored.
                        connection.On<ReportInfo>("ReportAccepted", (data) => Device.BeginInvokeOnMainThread(() =>
                        {
                            var item = ReportViewModel.Reports.FirstOrDefault(x => x.Id == data.Id);
                            if (item != null)
                            {
                                item.UpdateTime = data.UpdateTime;
                                item.Status = "Accepted";
                            }
                        }));

                        // Same pattern as ReportAccepted, with the status Rejected.
                        connection.On<ReportInfo>("ReportRejected", (data) => Device.BeginInvokeOnMainThread(() =>
                        {
                            var item = ReportViewModel.Reports.FirstOrDefault(x => x.Id == data.Id);
                            if (item != null)
                            {
                                item.UpdateTime = data.UpdateTime;
                                item.Status = "Rejected";
                            }
                        }));

                        // Each ID-card image arrives as a data URI; the range skips as many
                        // characters as the prefix literal has (23), whatever they are, and the
                        // rest is Base64-decoded into a bitmap and re-encoded as JPEG at quality
                        // 100. The ratio is width over height, so a 1600×1000 image gives 1.6.
                        // Unlike the other handlers, the request is appended at the end, not
                        // inserted first.
                        connection.On<RealNameAuditInfo>("RealNameAuthApplied", (x) => Device.BeginInvokeOnMainThread(() =>
                        {
                            var imageBitmapA = SkiaSharp.SKBitmap.Decode(Convert.FromBase64String(x.IdCardA[("data:image/jpeg;base64,").Length..]));
                            var imageDataA = SkiaSharp.SKImage.FromBitmap(imageBitmapA).Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 100);
                            var imageBitmapB = SkiaSharp.SKBitmap.Decode(Convert.FromBase64String(x.IdCardB[("data:image/jpeg;base64,").Length..]));
                            var imageDataB = SkiaSharp.SKImage.FromBitmap(imageBitmapB).Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 100);
                            RealNameAuditViewModel.AuditingRequests.Add(new RealNameAuth
                            {
                                Id = x.Id,
                                RealName = x.RealName,
                                Ssn = x.SSN,
                                CreateTime = x.CreateTime,
                                IdCardA = ImageSource.FromStream(() => imageDataA.AsStream()),
                                RatioA = imageBitmapA.Width * 1.0 / imageBitmapA.Height,
                                IdCardB = ImageSource.FromStream(() => imageDataB.AsStream()),
                                RatioB = imageBitmapB.Width * 1.0 / imageBitmapB.Height
                            });
                        }));

                        // Each list is loaded only if its command allows it; these run after the
                        // handlers exist and before the connection starts.
                        if (OrderViewModel.GetOrdersCommand.CanExecute(null))
                            OrderViewModel.GetOrdersCommand.Execute(null);

                        if (ReportViewModel.GetReportsCommand.CanExecute(null))
                            ReportViewModel.GetReportsCommand.Execute(null);

                        if (AuditViewModel.GetBountiesCommand.CanExecute(null))
                            AuditViewModel.GetBountiesCommand.Execute(null);

                        if (RealNameAuditViewModel.GetRequestsCommand.CanExecute(null))
                            RealNameAuditViewModel.GetRequestsCommand.Execute(null);

                        // The group is joined only after StartAsync succeeds; if either call
                        // throws, the catch leaves the page without live updates.
                        await connection.StartAsync();
                        await connection.InvokeAsync("RegisterGroups", new List<string>() { "EmployeeSignalRGroup" });
                        // A reconnection gets a new connection id, which the server's groups do not hold.
                        connection.Reconnected += connectionId => connection.InvokeAsync("RegisterGroups", new List<string>() { "EmployeeSignalRGroup" });
                    }
                    catch (Exception)
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// async void; the connection is copied to a local so that if OnAppearing assigns a new one
        /// during these awaits, this call still stops and disposes the old one.
        /// </summary>
        protected override async void OnDisappearing()
        {
            try
            {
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

        #region ViewModel

        /// <summary>
        /// The check runs inside the main-thread callback and reads ErrorMessage then, not when the
        /// event fired. Only that property matters, and a null or empty value is ignored, so
        /// clearing the message shows nothing.
        /// </summary>
        private void ShowOrderError(object sender, PropertyChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (string.Equals(e.PropertyName, nameof(OrderViewModel.ErrorMessage)))
                {
                    var errorMessage = OrderViewModel.ErrorMessage;
                    if (!string.IsNullOrEmpty(errorMessage))
                        await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, errorMessage, RewardsApp.Resources.Language.GotIt);
                }
            });
        }

        /// <summary>
        /// Same behaviour as ShowOrderError, for ReportViewModel.
        /// </summary>
        private void ShowReportError(object sender, PropertyChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (string.Equals(e.PropertyName, nameof(ReportViewModel.ErrorMessage)))
                {
                    var errorMessage = ReportViewModel.ErrorMessage;
                    if (!string.IsNullOrEmpty(errorMessage))
                        await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, errorMessage, RewardsApp.Resources.Language.GotIt);
                }
            });
        }

        /// <summary>
        /// Same behaviour as ShowOrderError, for AuditViewModel.
        /// </summary>
        private void ShowAuditError(object sender, PropertyChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (string.Equals(e.PropertyName, nameof(AuditViewModel.ErrorMessage)))
                {
                    var errorMessage = AuditViewModel.ErrorMessage;
                    if (!string.IsNullOrEmpty(errorMessage))
                        await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, errorMessage, RewardsApp.Resources.Language.GotIt);
                }
            });
        }

        /// <summary>
        /// Each row button hands ClickHandler an action and invokes it with the original sender and
        /// args. The action acts only when the sender is an SfButton whose BindingContext is the
        /// row's OrderInfo, and here opens the bounty's DetailPage by BountyId.
        /// </summary>
        private void GotoBountyFromOrderButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if (s is Syncfusion.XForms.Buttons.SfButton button)
                {
                    if (button.BindingContext is OrderInfo orderInfo)
                    {
                        await Shell.Current.GoToAsync($"DetailPage?id={orderInfo.BountyId}");
                    }
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Same pattern, opening TradePage with the order's TradeId.
        /// </summary>
        private void GotoTradeFromOrderButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if (s is Syncfusion.XForms.Buttons.SfButton button)
                {
                    if (button.BindingContext is OrderInfo orderInfo)
                    {
                        await Shell.Current.GoToAsync($"TradePage?id={orderInfo.TradeId}");
                    }
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// CanExecute is asked with the order's Id; if the command refuses, an alert is shown
        /// instead of running it.
        /// </summary>
        private void AssignOrderToSelfButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if (s is Syncfusion.XForms.Buttons.SfButton button)
                {
                    if (button.BindingContext is OrderInfo orderInfo)
                    {
                        if (OrderViewModel.AssignSelfCommand.CanExecute(orderInfo.Id))
                        {
                            OrderViewModel.AssignSelfCommand.Execute(orderInfo.Id);
                        }
                        else
                        {
                            await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.AssignOrdersCannotExecute, RewardsApp.Resources.Language.GotIt);
                        }
                    }
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Same pattern for report rows, opening the reported bounty's DetailPage.
        /// </summary>
        private void GotoBountyFromReportButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if (s is Syncfusion.XForms.Buttons.SfButton button)
                {
                    if (button.BindingContext is ReportInfo reportInfo)
                    {
                        await Shell.Current.GoToAsync($"DetailPage?id={reportInfo.ReportedBountyId}");
                    }
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Like AssignOrderToSelfButtonClicked, but through ReportViewModel's AssignSelfCommand and
        /// its own refusal message.
        /// </summary>
        private void AssignReportToSelfButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if (s is Syncfusion.XForms.Buttons.SfButton button)
                {
                    if (button.BindingContext is ReportInfo reportInfo)
                    {
                        if (ReportViewModel.AssignSelfCommand.CanExecute(reportInfo.Id))
                        {
                            ReportViewModel.AssignSelfCommand.Execute(reportInfo.Id);
                        }
                        else
                        {
                            await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.AssignReportToSelfCannotExecute, RewardsApp.Resources.Language.GotIt);
                        }
                    }
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Runs AcceptReportCommand for the row's report Id, or alerts if CanExecute refuses.
        /// </summary>
        private void AcceptReportButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if (s is Syncfusion.XForms.Buttons.SfButton button)
                {
                    if (button.BindingContext is ReportInfo reportInfo)
                    {
                        if (ReportViewModel.AcceptReportCommand.CanExecute(reportInfo.Id))
                        {
                            ReportViewModel.AcceptReportCommand.Execute(reportInfo.Id);
                        }
                        else
                        {
                            await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.AcceptReportCannotExecute, RewardsApp.Resources.Language.GotIt);
                        }
                    }
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Runs RejectReportCommand for the row's report Id, or alerts if CanExecute refuses.
        /// </summary>
        private void RejectReportButtonClicked(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if (s is Syncfusion.XForms.Buttons.SfButton button)
                {
                    if (button.BindingContext is ReportInfo reportInfo)
                    {
                        if (ReportViewModel.RejectReportCommand.CanExecute(reportInfo.Id))
                        {
                            ReportViewModel.RejectReportCommand.Execute(reportInfo.Id);
                        }
                        else
                        {
                            await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.RejectReportCannotExecute, RewardsApp.Resources.Language.GotIt);
                        }
                    }
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Reacts only to taps on data records with a non-null item, so other list item types do
        /// nothing. ItemData is untyped, so Id is read by reflection and cast to string; the item
        /// type must have a public Id property holding a string.
        /// </summary>
        private void GotoRealNameAuditDetailPage(object sender, ItemTappedEventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if (ev is ItemTappedEventArgs eventArgs && eventArgs.ItemData is not null && eventArgs.ItemType == ItemType.Record)
                {
                    var item = eventArgs.ItemData;
                    var id = (string)item.GetType().GetProperty("Id").GetValue(item);
                    await Shell.Current.GoToAsync($"RealNameAuditDetailPage?id={id}");
                }
            }).Click(sender, e);
        }

        #endregion

        #region Audit Action

        /// <summary>
        /// Same tap filter as above, but Id is not cast, so any type formats into the query;
        /// src=audit is added to the DetailPage route along with it.
        /// </summary>
        private void GotoDetailPage(object sender, ItemTappedEventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                if (ev is ItemTappedEventArgs eventArgs && eventArgs.ItemData is not null && eventArgs.ItemType == ItemType.Record)
                {
                    var item = eventArgs.ItemData;
                    var id = item.GetType().GetProperty("Id").GetValue(item);
                    await Shell.Current.GoToAsync($"DetailPage?id={id}&src=audit");
                }
            }).Click(sender, e);
        }

        #endregion
    }
}
