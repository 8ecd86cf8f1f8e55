/*
 * Drives a bounty search screen: each filter setter copies its value into one shared criteria
 * object and runs SearchCommand, which resets to page 1, clears the list and refills it from the
 * RewardsAPI search call. LoadMoreCommand then asks for the next page with the same criteria and
 * appends to the list. Both commands share the criteria page number and the searches counter, so a
 * reply to an older search can be dropped once a newer one has started. HasMore and
 * ShowEmptyContent tell the view whether more pages remain and whether to show an empty state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RewardsApp.Models;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Search
{
    [Preserve(AllMembers = true)]
    public class SearchViewModel : BaseViewModel, ISharedViewModel
    {
        /// <summary>
        /// One criteria object is reused by every search and page load; its Page holds the page
        /// last requested, starting at 1.
        /// </summary>
        private readonly BountySearchBindingModel criteria = new BountySearchBindingModel { Page = 1 };
        // Counts the searches started; a reply to an earlier one is stale.
        private int searches;
        /// <summary>
        /// Default picker selection; a first entry equal to this string means no location filter,
        /// as the Location setter shows.
        /// </summary>
        private ObservableCollection<object> location = new ObservableCollection<object> { "中国", "中国"};
        private string query = string.Empty;
        private string bountyType = string.Empty;
        private string tradeType = string.Empty;
        private string sortBy = string.Empty;

        private bool hasMore;
        private bool showEmptyContent;

        /// <summary>
        /// Each list is a copy of the shared resource list, so the entries the constructor inserts
        /// stay local to this view model.
        /// </summary>
        public ObservableCollection<string> BountyTypes { get; } = new ObservableCollection<string>(RewardsApp.Models.SharedResources.BountyTypes);

        public ObservableCollection<string> TradeTypes { get; } = new ObservableCollection<string>(RewardsApp.Models.SharedResources.TradeTypes);

        public ObservableCollection<string> SortingRules { get; } = new ObservableCollection<string>(RewardsApp.Models.SharedResources.SortingRules);

        /// <summary>
        /// Two picker columns: the province of every shared location, then a column holding only
        /// the default location string.
        /// </summary>
        public ObservableCollection<object> Areas { get; } = new ObservableCollection<object>
        {
            new ObservableCollection<object>(RewardsApp.Models.SharedResources.Locations.Select(x => x.Province)),
            new ObservableCollection<object>(new List<string>{"中国"})
        };

        public bool HasMore
        {
            get => hasMore;
            set => SetProperty(ref hasMore, value);
        }

        public bool ShowEmptyContent
        {
            get => showEmptyContent;
            set => SetProperty(ref showEmptyContent, value);
        }

        public Command SearchCommand { get; }
        
        public Command LoadMoreCommand { get; }

        public ObservableCollection<SearchResult> SearchResult { get; } = new ObservableCollection<SearchResult>();

        public ObservableCollection<object> Location
        {
            get => location;
            set
            {
                // A null selection, or one whose first entry is the default string, clears the
                // location filter, so the search is sent without a Location.
                if(value == null || value[0]?.ToString() == "中国")
                {
                    criteria.Location = null;
                }
                else
                {
                    // Distinct drops repeated entries, e.g. two equal column values yield a
                    // one-entry list.
                    criteria.Location = value.Select(x=>x.ToString()).Distinct().ToList();
                }
                // Unlike the other setters, this one leaves Page alone; SearchCommand sets it to 1
                // itself before sending.
                SetProperty(ref location, value, string.Empty, () =>
                      {
                          SearchCommand.Execute(criteria);
                      });
            }
        }

        public string Query
        {
            get => query;
            set
            {
                criteria.Query = value;
                // Going back to page 1 keeps a changed filter from carrying on the paging of the
                // previous results.
                criteria.Page = 1;
                SetProperty(ref query, value, string.Empty, () =>
                {
                    SearchCommand.Execute(criteria);
                });
            }
        }

        public string BountyType
        {
            get => bountyType;
            set
            {
                criteria.BountyType = value;
                criteria.Page = 1;
                SetProperty(ref bountyType, value, string.Empty, () =>
                {
                    SearchCommand.Execute(criteria);
                });
            }
        }

        public string TradeType
        {
            get => tradeType;
            set
            {
                criteria.TradeType = value;
                criteria.Page = 1;
                SetProperty(ref tradeType, value, string.Empty, () =>
                {
                    SearchCommand.Execute(criteria);
                });
            }
        }

        public string SortBy
        {
            get => sortBy;
            set
            {
                criteria.SortBy = value;
                criteria.Page = 1;
                SetProperty(ref sortBy, value, string.Empty, () =>
                {
                    SearchCommand.Execute(criteria);
                });
            }
        }

        public SearchViewModel()
        {
            // These are prepended so the first picker choice is the catch-all value, and sorting
            // defaults to createTime.
            BountyTypes.Insert(0, "all");
            TradeTypes.Insert(0, "all");
            SortingRules.Insert(0, "createTime");

            SearchCommand = new Command(async () =>
            {
                // HasMore is cleared up front so LoadMoreCommand, whose can-execute test needs it,
                // stays off until this search reports more pages, including when the search fails.
                IsBusy = true;
                HasMore = false;

                // Clearing before the request leaves the list empty while the search is pending.
                SearchResult.Clear();

                try
                {
                    using (var service = new RewardsApp.Service.RewardsAPI(new DefaultCredentials()) { BaseUri = new Uri(Constants.BaseUri) })
                    {
                        criteria.Page = 1;
                        // The count is taken before the await, so any search started during the
                        // request pushes the counter past this value.
                        var search = ++searches;

                        var result = await service.SearchAsync(criteria);
                        // A filter changed while this search ran has started a newer one, whose
                        // results alone fill the list.
                        if (search != searches)
                            return;

                        if (result != null && result.SearchResult.Any())
                        {
                            // Missing fields get defaults: Id and Amount become 0, Managed and
                            // TargetMany false, and a null or empty location list becomes a single
                            // default location entry.
                            result.SearchResult.ForEach(x =>
                                      SearchResult.Add(new SearchResult
                                      {
                                          Id = x.Id.GetValueOrDefault(),
                                          Title = x.Title,
                                          Amount = x.Amount.GetValueOrDefault(0),
                                          Location = x.Location == null || x.Location.Any() == false ? new ObservableCollection<object> { "中国" } : new ObservableCollection<object>(x.Location),
                                          Description = x.Description,
                                          Managed = x.Managed.GetValueOrDefault(false),
                                          TargetMany = x.TargetMany.GetValueOrDefault(false),
                                      }));

                            // More pages remain while the items up to the current page fall short
                            // of the total, e.g. page 2 of size 10 with total 25 gives 20 < 25,
                            // true; page 3 gives 30 < 25, false.
                            HasMore = result.CurrentPage * result.PageSize < result.Total;
                            ShowEmptyContent = false;
                        }
                        else
                        {
                            // A null or empty reply shows the empty state; HasMore stays false
                            // from the start of this run.
                            ShowEmptyContent = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure is reported through ErrorMessage and shows the empty state, with
                    // the list already cleared.
                    ErrorMessage = Resources.Language.SearchErrorAlert;
                    ShowEmptyContent = true;

                }
                finally
                {
                    IsBusy = false;
                }
            },
            () => IsBusy != true);

            // Appends the next page to the existing list, using whatever filters criteria still
            // holds from the last search.
            LoadMoreCommand = new Command(async () =>
            {
                
                IsBusy = true;
                // The page is advanced before the request so the reply is the next page, and it is
                // stepped back below when nothing usable comes back.
                criteria.Page++;

                try
                {
                    using (var service = new RewardsApp.Service.RewardsAPI(new DefaultCredentials()) { BaseUri = new Uri(Constants.BaseUri) })
                    {
                        // The counter is read without incrementing it: a load-more makes no other
                        // reply stale, but a search started meanwhile makes this one stale. Page
                        // then needs no rollback, because that search has already set it to 1.
                        var search = searches;
                        var result = await service.SearchAsync(criteria);
                        if (search != searches)
                            return;

                        if (result != null && result.SearchResult.Any())
                        {
                            result.SearchResult.ForEach(x =>
                                      SearchResult.Add(new SearchResult
                                      {
                                          Id = x.Id.GetValueOrDefault(),
                                          Title = x.Title,
                                          Amount = x.Amount.GetValueOrDefault(0),
                                          Location = x.Location == null || x.Location.Any() == false ? new ObservableCollection<object> { "中国" } : new ObservableCollection<object>(x.Location),
                                          Description = x.Description,
                                          Managed = x.Managed.GetValueOrDefault(false),
                                          TargetMany = x.TargetMany.GetValueOrDefault(false),
                                      }));

                            HasMore = result.CurrentPage * result.PageSize < result.Total;
                        }
                        else
                        {
                            // An empty page ends paging and steps the page back, e.g. 3 returns to
                            // 2, so a later load asks for page 3 again.
                            HasMore = false;
                            criteria.Page--;
                        }
                    }
                }
                catch (Exception)
                {
                    // Rolling back on failure lets a retry request the same page instead of
                    // skipping one.
                    criteria.Page--;
                    ErrorMessage = Resources.Language.SearchErrorAlert;
                }
                finally
                {
                    IsBusy = false;
                }
            },
            () => IsBusy != true && HasMore);
        }
    }
}
