/*
 * Loads the bounties tied to the current access token from the rewards API and exposes them in two
 * observable lists, published and accepted, for the view to bind to. MyBountiesCommmand fetches
 * everything in one call, keeps the whole response in the result field and shows only the first
 * eight of each list. The two load-more commands then page further entries out of that stored
 * response without another request. The two ShowEmpty flags tell the view to show an empty state
 * when a list is missing or empty, or when the fetch fails, and the finally block resets IsBusy on
 * every path.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Microsoft.Rest;
using RewardsApp.Models;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Bounty
{
    [Preserve(AllMembers = true)]
    public class MyBountiesViewModel : BaseViewModel, ISharedViewModel
    {
        public MyBountiesViewModel()
        {
            // Adds up to eight more published bounties whose Id is not yet in the list, copying a
            // missing Id or Amount as zero. With twenty stored entries, a refresh shows 1–8, the
            // first load-more adds 9–16 and the second adds 17–20, after which the predicate
            // (stored count greater than shown count) turns false. The predicate also stays false
            // until a fetch has stored a result.
            LoadMorePublishedCommand = new Command(() => result.PublishedBounties.Where(x => PublishedBounties.All(y => y.Id != x.Id)).Take(8).Select(x => new PublishedBounty
            {
                    Id = x.Id.GetValueOrDefault(),
                    Amount = Convert.ToDecimal(x.Amount.GetValueOrDefault()),
                    Title = x.Title,
                    Status = x.Status,
                    AuditPass = x.AuditPass,
                    PublishTime = x.PublishTime
            }).ForEach(PublishedBounties.Add), () => result?.PublishedBounties != null && result.PublishedBounties.Count() > PublishedBounties.Count);
            // Same paging as the published list, for accepted bounties; there is no audit flag to
            // copy, and the time copied is the accept time.
            LoadMoreAcceptedCommand = new Command(() => result.AcceptedBounties.Where(x => AcceptedBounties.All(y => y.Id != x.Id)).Take(8).Select(x => new AcceptedBounty
            {
                    Id = x.Id.GetValueOrDefault(),
                    Amount = Convert.ToDecimal(x.Amount.GetValueOrDefault()),
                    Title = x.Title,
                    Status = x.Status,
                    AcceptTime = x.AcceptTime
            }).ForEach(AcceptedBounties.Add), () => result?.AcceptedBounties != null && result.AcceptedBounties.Count() > AcceptedBounties.Count);
            // Clearing both lists and both flags first means a repeated refresh starts from a
            // blank view rather than appending to the old one. The predicate allows a run only
            // when not busy and an access token is present.
            MyBountiesCommmand = new Command(async () =>
            {
                IsBusy = true;
                PublishedBounties.Clear();
                AcceptedBounties.Clear();
                ShowEmptyContentForPublished = false;
                ShowEmptyContentForAccepted = false;

                try
                {
                    // The client is built per call with the current token and disposed when the
                    // fetch finishes, so a changed token is used on the next refresh.
                    using (var service = new RewardsAPI(new TokenCredentials(AccessToken))
                            {
                                BaseUri = new Uri(Constants.BaseUri)
                            })
                    {
                        result = await service.GetMyBountiesAsync();

                        if (result != null)
                        {
                            if (result.PublishedBounties != null && result.PublishedBounties.Any())
                            {
                                // Only the first page of eight is added here;
                                // LoadMorePublishedCommand fetches the rest from the stored
                                // result.
                                result.PublishedBounties.Take(8).Select(x => new PublishedBounty
                                {
                                        Id = x.Id.GetValueOrDefault(),
                                        Amount = Convert.ToDecimal(x.Amount.GetValueOrDefault()),
                                        Title = x.Title,
                                        Status = x.Status,
                                        AuditPass = x.AuditPass,
                                        PublishTime = x.PublishTime
                                }).ForEach(PublishedBounties.Add);
                            }
                            else
                            {
                                ShowEmptyContentForPublished = true;
                            }

                            if (result.AcceptedBounties != null && result.AcceptedBounties.Any())
                            {
                                result.AcceptedBounties.Take(8).Select(x => new AcceptedBounty
                                {
                                        Id = x.Id.GetValueOrDefault(),
                                        Amount = Convert.ToDecimal(x.Amount.GetValueOrDefault()),
                                        Title = x.Title,
                                        Status = x.Status,
                                        AcceptTime = x.AcceptTime
                                }).ForEach(AcceptedBounties.Add);
                            }
                            else
                            {
                                ShowEmptyContentForAccepted = true;
                            }
                        }
                        else
                        {
                            // A null response is treated like an empty one for both lists.
                            ShowEmptyContentForPublished = true;
                            ShowEmptyContentForAccepted = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure, including a network error, shows both empty states instead of
                    // an error message, and the lists stay cleared.
                    ShowEmptyContentForPublished = true;
                    ShowEmptyContentForAccepted = true;
                }
                finally
                {
                    IsBusy = false;
                }
            }, () => !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(AccessToken));
        }

        public ObservableCollection<PublishedBounty> PublishedBounties { get; } = new ObservableCollection<PublishedBounty>();

        public ObservableCollection<AcceptedBounty> AcceptedBounties { get; } = new ObservableCollection<AcceptedBounty>();

        public Command MyBountiesCommmand { get; }

        public Command LoadMorePublishedCommand { get; }

        public Command LoadMoreAcceptedCommand { get; }

        /// <summary>
        /// Last response from GetMyBountiesAsync; null until a fetch completes, and replaced by
        /// each later completed fetch.
        /// </summary>
        private MyBountiesTransferModel result;
        private bool                    showEmptyContentForPublished;

        public bool ShowEmptyContentForPublished
        {
            get => showEmptyContentForPublished;
            set
            {
                SetProperty(ref showEmptyContentForPublished, value);
            }
        }

        private bool showEmptyContentForAccepted;

        public bool ShowEmptyContentForAccepted
        {
            get => showEmptyContentForAccepted;
            set
            {
                SetProperty(ref showEmptyContentForAccepted, value);
            }
        }
    }
}
