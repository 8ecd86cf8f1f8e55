/*
 * Lets an employee page through orders and assign an order to themselves, using the rewards web
 * API. Each command opens its own `RewardsAPI` client with the shared access token and disposes it
 * after the call. `GetOrdersCommand` resets paging and reloads page one into `Orders`.
 * `LoadMoreCommand` appends the next page while `HasMore` is true. The two list commands share
 * `currentPage` and `pageSize`, so a refresh has to run before load-more for the paging to start
 * from page one. Every command sets `IsBusy` while it runs, and the `canExecute` checks use
 * `IsBusy` to block overlapping calls.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static System.Convert;

namespace RewardsApp.ViewModels.Employee
{
    [Preserve(AllMembers = true)]
    public class OrderViewModel : EmployeeViewModel, ISharedViewModel
    {
        public Command GetOrdersCommand { get; }
        public Command<Guid> AssignSelfCommand { get; }
        public Command LoadMoreCommand { get; set; }
        public ObservableCollection<OrderInfo> Orders { get; } = new ObservableCollection<OrderInfo>();
        /// <summary>
        /// Page size the client asks for. The server's reply can replace it, and it falls back to 8
        /// when the reply carries none.
        /// </summary>
        private int pageSize = 8;
        /// <summary>
        /// One-based number of the last page loaded into `Orders`. Load-more requests `currentPage
        /// + 1`.
        /// </summary>
        private int currentPage = 1;
        public OrderViewModel()
        {
            AssignSelfCommand = new Command<Guid>(
                execute: async (orderId) => {
                    IsBusy = true;
                    try
                    {
                        // The token credential attaches `AccessToken` to the request. The client
                        // is disposed as soon as the call completes.
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            await service.AssignOrderEmployeeAsync(new OrderAssignBindingModel()
                            {
                                OrderId = orderId.ToString(),
                                EmployeeId = UserId
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex is Microsoft.Rest.HttpOperationException operationException)
                        {
                            // An HTTP 403 reply gets its own message. Any other status code gets
                            // the default assign error.
                            ErrorMessage = operationException.Response.StatusCode == HttpStatusCode.Forbidden ? Language.OrderAssignSelf403 : Language.OrderAssignSelfDefaultError;
                            return;
                        }
                        // Failures that are not HTTP replies, such as network or parsing errors,
                        // also end up with the default assign error.
                        ErrorMessage = Language.OrderAssignSelfDefaultError;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                canExecute: (orderId) => orderId != default && IsBusy != true && !string.IsNullOrEmpty(AccessToken)
            );
            GetOrdersCommand = new Command(
                execute: async () => {
                    IsBusy = true;
                    try
                    {
                        // Paging is reset and the list emptied before the request. If the call
                        // fails, the list stays empty rather than showing stale pages.
                        currentPage = 1;
                        pageSize = 8;
                        Orders.Clear();
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            var result = await service.GetOrdersAsync(new GetOrdersBindingModel()
                            {
                                Page = currentPage,
                                Size = pageSize
                            });
                            if (result != null)
                            {
                                // The server's page number and size override the requested ones.
                                // These values drive both `HasMore` and the next load-more.
                                currentPage = result.CurrentPage ?? 1;
                                pageSize = result.PageSize ?? 8;
                                // More pages exist while the total exceeds the items covered so
                                // far. With a total of 20 and size 8: page 1 gives 20 > 8, so
                                // true; page 2 gives 20 > 16, so true; page 3 gives 20 > 24, so
                                // false.
                                HasMore = (result.TotalCount ?? 0) > currentPage * pageSize;
                                // Server items are copied into `OrderInfo` view objects and
                                // appended in server order. A null `SearchResult` adds nothing.
                                result.SearchResult?.Select(x => new OrderInfo
                                {
                                    Id = x.Id,
                                    TradeId = x.TradeId,
                                    BountyId = x.BountyId,
                                    BountyTitle = x.BountyTitle,
                                    Status = x.Status,
                                    CreateTime = x.CreateTime,
                                    UpdateTime = x.UpdateTime,
                                    EmployeeName = x.EmployeeName
                                })?.ForEach(x => Orders.Add(x));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed load shows the generic list error and leaves `Orders` empty,
                        // because it was cleared above.
                        ErrorMessage = Language.GetListDefaultError;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                canExecute: () => IsEmployee == true && IsBusy != true && !string.IsNullOrEmpty(AccessToken)
            );
            LoadMoreCommand = new Command(
                execute: async () => {
                    IsBusy = true;
                    // The page number is advanced before the request so that the call asks for the
                    // next page.
                    currentPage++;
                    pageSize = 8;
                    try
                    {
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            var result = await service.GetOrdersAsync(new GetOrdersBindingModel()
                            {
                                Page = currentPage,
                                Size = pageSize
                            });
                            if (result != null)
                            {
                                currentPage = result.CurrentPage ?? 1;
                                pageSize = result.PageSize ?? 8;
                                // Uses the same end-of-list test as the refresh. When it turns
                                // false, the `canExecute` check below refuses further loads.
                                HasMore = (result.TotalCount ?? 0) > currentPage * pageSize;
                                // New items are appended after those already in `Orders`. Earlier
                                // pages are kept.
                                result.SearchResult?.Select(x => new OrderInfo
                                {
                                    Id = x.Id,
                                    TradeId = x.TradeId,
                                    BountyId = x.BountyId,
                                    BountyTitle = x.BountyTitle,
                                    Status = x.Status,
                                    CreateTime = x.CreateTime,
                                    UpdateTime = x.UpdateTime,
                                    EmployeeName = x.EmployeeName
                                })?.ForEach(x => Orders.Add(x));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The page goes back, so the next load-more asks for it again.
                        currentPage--;
                        ErrorMessage = Language.GetListDefaultError;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                canExecute: () => IsEmployee == true && IsBusy != true && !string.IsNullOrEmpty(AccessToken) && HasMore == true
            );
        }
    }
}
