/*
 * Lets an employee page through reports and assign, accept or reject a single report through the
 * rewards web API, with each action exposed as a bindable command. The commands share IsBusy,
 * AccessToken, UserId and IsEmployee from the base class, plus the currentPage and pageSize fields
 * here. Every command sets IsBusy on entry and clears it in finally, and its canExecute refuses to
 * run while IsBusy is true. GetReportsCommand resets paging and fills Reports, and LoadMoreCommand
 * appends later pages while HasMore is true. The assign, accept and reject commands leave Reports
 * untouched, so a row keeps its old fields until the list is fetched again.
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
    public class ReportViewModel : EmployeeViewModel, ISharedViewModel
    {
        public Command GetReportsCommand { get; }
        /// <summary>
        /// Each action command takes the report's Guid, and its canExecute rejects Guid.Empty (the
        /// default value), so an unset parameter never sends a request.
        /// </summary>
        public Command<Guid> AssignSelfCommand { get; }
        public Command<Guid> AcceptReportCommand { get; }
        public Command<Guid> RejectReportCommand { get; }
        /// <summary>
        /// Unlike the other commands, this one has a public setter, so it can be replaced after
        /// construction.
        /// </summary>
        public Command LoadMoreCommand { get; set; }
        public ObservableCollection<ReportInfo> Reports { get; } = new ObservableCollection<ReportInfo>();
        /// <summary>
        /// These two fields hold the position of the last page loaded. LoadMore reads currentPage
        /// to ask for the next page, and each listing reply overwrites both fields.
        /// </summary>
        private int pageSize = 8;
        private int currentPage = 1;
        public ReportViewModel()
        {
            AssignSelfCommand = new Command<Guid>(
                execute: async (reportId) => {
                    IsBusy = true;
                    try
                    {
                        // A client is built for each request from whatever AccessToken holds at
                        // that moment, and the using block disposes it when the call finishes.
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            // The Guid is sent in string form, paired with this user's UserId, so
                            // the report is assigned to the signed-in employee.
                            await service.AssignReportEmployeeAsync(new ReportAssignBindingModel()
                            {
                                ReportId = reportId.ToString(),
                                EmployeeId = UserId
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only an HTTP error response carries a status code. Network failures and
                        // other exceptions skip straight to the default message below.
                        if (ex is Microsoft.Rest.HttpOperationException operationException)
                        {
                            // For assignment, only 409 gets a specific message, unlike order
                            // assignment, which singles out 403.
                            ErrorMessage = operationException.Response.StatusCode == HttpStatusCode.Conflict ? Language.ReportAssign409 : Language.ReportAssignDefaultError;
                            // Returning from inside catch still runs finally, so IsBusy is cleared
                            // on every path, including success.
                            return;
                        }
                        ErrorMessage = Language.ReportAssignDefaultError;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                canExecute: (reportId) => IsEmployee == true && reportId != default && IsBusy != true && !string.IsNullOrEmpty(AccessToken)
            );
            // Rejecting uses the same guard as assignment, but the request carries only the report
            // ID and no employee ID.
            RejectReportCommand = new Command<Guid>(
                execute: async (reportId) => {
                    IsBusy = true;
                    try
                    {
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            await service.RejectReportAsync(new ReportRejectBindingModel()
                            {
                                ReportId = reportId.ToString()
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex is Microsoft.Rest.HttpOperationException operationException)
                        {
                            // 403, 406 and 409 each have their own reject message; any other
                            // status uses the default.
                            ErrorMessage = operationException.Response.StatusCode switch
                            {
                                HttpStatusCode.Forbidden => Language.ReportReject403,
                                HttpStatusCode.NotAcceptable => Language.ReportReject406,
                                HttpStatusCode.Conflict => Language.ReportReject409,
                                _ => Language.ReportRejectDefaultError
                            };
                            // After an HTTP error the handler returns here, and finally then
                            // resets IsBusy.
                            return;
                        }
                        ErrorMessage = Language.ReportRejectDefaultError;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                canExecute: (reportId) => IsEmployee == true && reportId != default && IsBusy != true && !string.IsNullOrEmpty(AccessToken)
            );
            // Accepting mirrors rejection: it uses the same request shape, the same canExecute and
            // the same error handling, and differs only in the endpoint and the message set.
            AcceptReportCommand = new Command<Guid>(
                execute: async (reportId) => {
                    IsBusy = true;
                    try
                    {
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            // ErrorMessage is not cleared when the call succeeds, so a message
                            // from an earlier failure stays visible after a successful accept.
                            await service.AcceptReportAsync(new ReportAcceptBindingModel()
                            {
                                ReportId = reportId.ToString()
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex is Microsoft.Rest.HttpOperationException operationException)
                        {
                            // Accept maps the same three statuses to their own messages as reject
                            // does.
                            ErrorMessage = operationException.Response.StatusCode switch
                            {
                                HttpStatusCode.Forbidden => Language.ReportAccept403,
                                HttpStatusCode.NotAcceptable => Language.ReportAccept406,
                                HttpStatusCode.Conflict => Language.ReportAccept409,
                                _ => Language.ReportAcceptDefaultError
                            };
                            return;
                        }
                        ErrorMessage = Language.ReportAcceptDefaultError;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                canExecute: (reportId) => IsEmployee == true && reportId != default && IsBusy != true && !string.IsNullOrEmpty(AccessToken)
            );
            GetReportsCommand = new Command(
                execute: async () => {
                    IsBusy = true;
                    try
                    {
                        // Refreshing restarts at page 1 with size 8 and clears existing rows
                        // before fetching.
                        currentPage = 1;
                        pageSize = 8;
                        // The list is cleared inside try but before the call, so a failed fetch
                        // leaves the list empty rather than showing the old rows.
                        Reports.Clear();
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            // The request asks for page 1 at size 8, and the reply then sets the
                            // values that the next LoadMore builds on.
                            var result = await service.GetReportsAsync(new GetReportsBindingModel()
                            {
                                CurrentPage = currentPage,
                                PageSize = pageSize
                            });
                            if (result != null)
                            {
                                currentPage = result.CurrentPage ?? 1;
                                pageSize = result.PageSize ?? 8;
                                // Worked example: with TotalCount 9, page 1 and size 8, 9 > 8 so
                                // HasMore is true; the next page then gives 9 > 16, which is
                                // false.
                                HasMore = (result.TotalCount ?? 0) > currentPage * pageSize;
                                // SearchResult is used here without a null check, unlike the order
                                // listing; a null result throws and is reported as a load error.
                                result.SearchResult.Select(x => new ReportInfo
                                {
                                    Id = x.Id,
                                    ReporterId = x.ReporterId,
                                    ReporterName = x.ReporterName,
                                    ReportedBountyId = x.ReportedBountyId,
                                    ReportedBountyTitle = x.ReportedBountyTitle,
                                    Content = x.Content,
                                    CreateTime = x.CreateTime,
                                    UpdateTime = x.UpdateTime,
                                    Status = x.Status,
                                    EmployeeName = x.EmployeeName
                                }).ForEach(x => Reports.Add(x));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed refresh only sets the message. currentPage stays at 1, and
                        // HasMore keeps its earlier value if the failure came before HasMore was
                        // assigned, so load-more may remain enabled.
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
                    // The page number is incremented before the fetch and the server's values then
                    // replace it; new rows are appended.
                    currentPage++;
                    // The size is forced back to 8 on every load-more, even if an earlier reply
                    // returned a different PageSize.
                    pageSize = 8;
                    try
                    {
                        using (var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                        {
                            // For example, after a refresh that loaded page 1, this call asks for
                            // page 2 at size 8.
                            var result = await service.GetReportsAsync(new GetReportsBindingModel()
                            {
                                CurrentPage = currentPage,
                                PageSize = pageSize
                            });
                            if (result != null)
                            {
                                // A null CurrentPage or PageSize from the server falls back to
                                // page 1 and size 8.
                                currentPage = result.CurrentPage ?? 1;
                                pageSize = result.PageSize ?? 8;
                                // With TotalCount 20 and size 8, page 2 gives 20 > 16, so HasMore
                                // stays true. Page 3 then gives 20 > 24, which is false, and this
                                // command can no longer execute.
                                HasMore = (result.TotalCount ?? 0) > currentPage * pageSize;
                                // Each reply's rows are appended after the rows already shown;
                                // nothing here checks for duplicates if the server returns
                                // overlapping pages.
                                result.SearchResult.Select(x => new ReportInfo
                                {
                                    Id = x.Id,
                                    ReporterId = x.ReporterId,
                                    ReporterName = x.ReporterName,
                                    ReportedBountyId = x.ReportedBountyId,
                                    ReportedBountyTitle = x.ReportedBountyTitle,
                                    Content = x.Content,
                                    CreateTime = x.CreateTime,
                                    UpdateTime = x.UpdateTime,
                                    Status = x.Status,
                                    EmployeeName = x.EmployeeName
                                }).ForEach(x => Reports.Add(x));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The page goes back, so the next load-more asks for it again.
                        currentPage--;
                        // If the failure comes after the reply was applied, for example from a
                        // null SearchResult, currentPage already holds the server's page, so the
                        // decrement starts from that value: a reply of page 3 steps back to 2.
                        ErrorMessage = Language.GetListDefaultError;
                    }
                    finally
                    {
                        // IsBusy is cleared whether the page loaded or failed, so canExecute can
                        // allow the next attempt.
                        IsBusy = false;
                    }
                },
                canExecute: () => IsEmployee == true && IsBusy != true && !string.IsNullOrEmpty(AccessToken) && HasMore == true
            );
        }
    }
}
