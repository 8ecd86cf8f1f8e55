/*
 * Loads the bounties awaiting audit, for an employee, into AuditingBounties one page of eight at a
 * time. GetBountiesCommand resets paging and fetches the first page. LoadMoreCommand appends the
 * next page. They share currentPage and the inherited HasMore and IsBusy flags, so a refresh must
 * run before load-more can do anything. Each command builds its own RewardsAPI client with the
 * bearer access token, maps results into SearchResult items and reports failures through
 * ErrorMessage.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Microsoft.Rest;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.Service;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Employee
{
    /// <summary>
    /// Preserve with AllMembers keeps the Xamarin linker from stripping members that bindings reach
    /// only by reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AuditViewModel : EmployeeViewModel, ISharedViewModel
    {
        public ObservableCollection<SearchResult> AuditingBounties { get; } = new ObservableCollection<SearchResult>();

        public Command GetBountiesCommand { get; }
        public Command LoadMoreCommand { get; }

        /// <summary>
        /// This is the 1-based page last requested. The commands move it in step with the server so
        /// that load-more always asks for the page after the last one received.
        /// </summary>
        private int currentPage = 1;
        private readonly int pageSize = 8;

        public AuditViewModel()
        {
            GetBountiesCommand = new Command(
                async () =>
                {
                    IsBusy = true;
                    ShowEmptyContent = false;

                    // Paging is reset before the request so a refresh always starts again from
                    // page 1. If the request fails, the list stays empty and HasMore stays false.
                    currentPage = 1;
                    HasMore = false;
                    AuditingBounties.Clear();

                    try
                    {
                        // A client is created per call and disposed when the lambda's scope ends.
                        // TokenCredentials sends AccessToken as the bearer token.
                        using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                        {
                            BaseUri = new Uri(Constants.BaseUri)
                        };

                        var response = await service.FetchAuditBountiesAsync(currentPage, pageSize);

                        // A missing response or an empty first page leads to the empty-content
                        // placeholder instead of a list.
                        if (response != null && response.SearchResult.Any())
                        {
                            // Nullable Id and Amount from the service become their type's default
                            // value when absent.
                            response.SearchResult.ForEach(x => AuditingBounties.Add(new SearchResult
                            {
                                Id = x.Id ?? default,
                                Title = x.Title,
                                Amount = x.Amount ?? default,
                                Description = x.Description
                            }));

                            // There are more pages while the items served so far are fewer than
                            // Total. For example, page 1 × 8 = 8 < 20 gives true, and page 3 × 8 =
                            // 24 < 20 gives false.
                            HasMore = response.CurrentPage * response.PageSize < response.Total;
                        }
                        else
                        {
                            ShowEmptyContent = true;
                        }
                    }
                    catch (Exception)
                    {
                        ErrorMessage = Language.AuditGetBountiesDefaultError;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                () => IsEmployee == true && IsBusy != true && !string.IsNullOrEmpty(AccessToken));

            LoadMoreCommand = new Command(
                async () =>
                {
                    IsBusy = true;

                    // The page number is advanced before the request. Both the empty and the
                    // failure paths step it back, so a retry asks for the same page again.
                    currentPage++;

                    try
                    {
                        using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                        {
                            BaseUri = new Uri(Constants.BaseUri)
                        };

                        var response = await service.FetchAuditBountiesAsync(currentPage, pageSize);

                        if (response != null && response.SearchResult.Any())
                        {
                            response.SearchResult.ForEach(x => AuditingBounties.Add(new SearchResult
                            {
                                Id = x.Id ?? default,
                                Title = x.Title,
                                Amount = x.Amount ?? default,
                                Description = x.Description
                            }));

                            HasMore = response.CurrentPage * response.PageSize < response.Total;
                        }
                        else
                        {
                            // An empty page means the end was reached, so further load-more is
                            // disabled.
                            HasMore = false;
                            currentPage--;
                        }
                    }
                    catch (Exception)
                    {
                        currentPage--;
                        ErrorMessage = Language.AuditLoadMoreDefaultError;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                () => IsEmployee == true && IsBusy != true && !string.IsNullOrEmpty(AccessToken) && HasMore);
        }
    }
}
