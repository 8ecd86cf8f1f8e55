/*
 * Backs the home screen with the user's notifications and with public overview statistics.
 * GetNotificationsCommand reloads Notifications, derives UnRead and the empty-state flag, and
 * refreshes the stored auth ticket when a real-name audit result has arrived. The mark-read and
 * delete commands call the service first and only then change the local collection, so local state
 * follows only accepted server calls. StatisticsDataCommand needs no access token; it sets
 * TotalAvailable and merges recent bounties by Id. Each service call uses a new RewardsAPI client,
 * and the authenticated commands set IsBusy and clear it in finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Rest;
using Newtonsoft.Json;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Home
{
    /// <summary>
    /// Preserve with AllMembers keeps the Xamarin linker from stripping members that bindings reach
    /// only by reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class HomeViewModel : BaseViewModel, ISharedViewModel
    {
        /// <summary>
        /// This collection is only ever appended to by StatisticsDataCommand, never cleared, so it
        /// grows across runs without duplicate Ids.
        /// </summary>
        public ObservableCollection<BountyInfo> MostRecentBounties { get; set; } = new ObservableCollection<BountyInfo>();
        public ObservableCollection<Notification> Notifications { get; } = new ObservableCollection<Notification>();

        /// <summary>
        /// The initializer reads SharedResources.Locations once, when the view model is
        /// constructed.
        /// </summary>
        public List<Area> Locations { get; } = SharedResources.Locations;

        int unRead;
        /// <summary>
        /// Only GetNotificationsCommand sets this. The mark-read and delete commands leave it as it
        /// is until the next fetch.
        /// </summary>
        public int UnRead
        {
            get => unRead;
            set => SetProperty(ref unRead, value);
        }

        bool showNotificationEmptyContent;
        /// <summary>
        /// This is true when a fetch returns nothing or fails, and after deletes leave the list
        /// empty.
        /// </summary>
        public bool ShowNotificationEmptyContent
        {
            get => showNotificationEmptyContent;
            set => SetProperty(ref showNotificationEmptyContent, value);
        }

        BountyInfo selectedBounty;
        /// <summary>
        /// The recent bounty the carousel shows.
        /// </summary>
        public BountyInfo SelectedBounty
        {
            get => selectedBounty;
            set => SetProperty(ref selectedBounty, value);
        }

        int bountyReadCount;
        /// <summary>
        /// How many recent bounties were opened for the first time on this device.
        /// </summary>
        public int BountyReadCount
        {
            get => bountyReadCount;
            set => SetProperty(ref bountyReadCount, value);
        }

        int totalAvailable;
        /// <summary>
        /// This comes from the overview's Total and is zero when the service omits it.
        /// </summary>
        public int TotalAvailable
        {
            get => totalAvailable;
            set => SetProperty(ref totalAvailable, value);
        }

        public Command GetNotificationsCommand { get; }
        public Command<Guid> MarkOneAsReadCommand { get; }
        public Command MarkAllAsReadCommand { get; }
        public Command<Guid> DeleteOneNotificationCommand { get; }
        public Command DeleteAllNotificationsCommand { get; }
        public Command StatisticsDataCommand { get; }

        public HomeViewModel()
        {
            GetNotificationsCommand = new Command(
                async () =>
                {
                    IsBusy = true;
                    UnRead = 0;
                    // The old list and count are cleared before the request, so a failed fetch
                    // shows an empty list with the placeholder.
                    Notifications.Clear();

                    try
                    {
                        using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                        {
                            BaseUri = new Uri(Constants.BaseUri)
                        };

                        var responses = await service.GetNotificationsAsync();

                        if (responses != null && responses.Any())
                        {
                            responses.ForEach(x => Notifications.Add(new Notification
                            {
                                Id = x.Id,
                                BountyId = x.BountyId ?? default,
                                BountyTitle = x.BountyTitle,
                                NotificationType = x.NotificationType,
                                CreateTime = x.CreateTime,
                                IsRead = x.IsRead ?? default
                            }));

                            // For example, five notifications of which two are read give 3.
                            UnRead = Notifications.Count(x => !x.IsRead);
                            ShowNotificationEmptyContent = false;

                            // A final-outcome notification triggers the refresh only while
                            // RealNameStatus still reads Auditing. An audit notification alone
                            // does not trigger it.
                            var isPassed = responses.Any(x => x.NotificationType == "RealNameAuditPassed") && RealNameStatus == "Auditing";
                            var isRejected = responses.Any(x => x.NotificationType == "RealNameAuditRejected") && RealNameStatus == "Auditing";
                            if (isPassed || isRejected)
                            {
                                /* Refresh Authorize Ticket while real name audit status reach final state */
                                var authResponse = await service.RefreshTokenAsync(new RefreshTokenBindingModel
                                {
                                    AccessToken = AccessToken,
                                    RefreshToken = RefreshToken
                                });

                                // If the refresh call throws, the catch below sets the
                                // empty-content flag even though Notifications already holds the
                                // fetched items.
                                var authTicket = JsonConvert.SerializeObject(new AuthTicket
                                {
                                    Token = authResponse.Token,
                                    RefreshToken = authResponse.RefreshToken,
                                    UserId = authResponse.UserId,
                                    UserName = authResponse.UserName,
                                    IsEmployee = authResponse.IsEmployee,
                                    RealNameStatus = authResponse.RealNameStatus,
                                    IssuedDateUtc = authResponse.IssuedDateUtc,
                                    ExpiresDateUtc = authResponse.ExpiresDateUtc
                                });

                                // nameof yields the key "AuthTicket". Any reader of the stored
                                // ticket must use that same key and parse the JSON written here.
                                Preferences.Set(nameof(AuthTicket), authTicket);
                            }
                        }
                        else
                        {
                            ShowNotificationEmptyContent = true;
                        }
                    }
                    catch (Exception)
                    {
                        ShowNotificationEmptyContent = true;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                () => !string.IsNullOrEmpty(AccessToken));

            MarkOneAsReadCommand = new Command<Guid>(
                async id =>
                {
                    IsBusy = true;

                    try
                    {
                        using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                        {
                            BaseUri = new Uri(Constants.BaseUri)
                        };

                        await service.MarkAsReadAsync(new MarkAsReadBindingModel
                        {
                            NotificationIds = new List<Guid?> { id }
                        });

                        // Single throws when no notification, or more than one, has this id. That
                        // lands in the catch, which reports an error even though the server call
                        // already succeeded. A null local Id compares as the default Guid.
                        Notifications.Single(x => (x.Id ?? default) == id).IsRead = true;
                    }
                    catch (Exception)
                    {
                        ErrorMessage = Language.MessageMarkOneAsReadError;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                id => id != default && IsBusy != true && !string.IsNullOrEmpty(AccessToken));

            MarkAllAsReadCommand = new Command(
                async () =>
                {
                    IsBusy = true;

                    try
                    {
                        using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                        {
                            BaseUri = new Uri(Constants.BaseUri)
                        };

                        // Every listed id is sent, read or not, since the list holds all fetched
                        // notifications.
                        await service.MarkAsReadAsync(new MarkAsReadBindingModel
                        {
                            NotificationIds = Notifications.Select(x => x.Id).ToList()
                        });

                        // The local flags are set only after the server call returns. UnRead is
                        // not recomputed here.
                        Notifications.ForEach(x => x.IsRead = true);
                    }
                    catch (Exception)
                    {
                        ErrorMessage = Language.MessageMarkAllAsReadError;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                () => Notifications.Any() && IsBusy != true && !string.IsNullOrEmpty(AccessToken));

            DeleteOneNotificationCommand = new Command<Guid>(
                async id =>
                {
                    IsBusy = true;

                    try
                    {
                        using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                        {
                            BaseUri = new Uri(Constants.BaseUri)
                        };

                        await service.DeleteNotificationsAsync(new DeleteNotificationsBindingModel { NotificationIds = new List<Guid?> { id } });
                        // Removal happens only after the server delete. A missing local match
                        // makes Single throw, which shows the delete error.
                        var message = Notifications.Single(x => (x.Id ?? default) == id);
                        Notifications.Remove(message);

                        // Removing the last notification switches the view to the placeholder.
                        if (!Notifications.Any())
                        {
                            ShowNotificationEmptyContent = true;
                        }
                    }
                    catch (Exception)
                    {
                        ErrorMessage = Language.MessageDeleteOneError;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                id => id != default && IsBusy != true && !string.IsNullOrEmpty(AccessToken));

            DeleteAllNotificationsCommand = new Command(
                async () =>
                {
                    IsBusy = true;

                    try
                    {
                        using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                        {
                            BaseUri = new Uri(Constants.BaseUri)
                        };

                        // All current ids go in one request. The list is cleared locally only if
                        // that request succeeds.
                        await service.DeleteNotificationsAsync(new DeleteNotificationsBindingModel { NotificationIds = Notifications.Select(x => x.Id).ToList() });
                        Notifications.Clear();
                        ShowNotificationEmptyContent = true;
                    }
                    catch (Exception)
                    {
                        ErrorMessage = Language.MessageDeleteAllError;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                },
                () => Notifications.Any() && IsBusy != true && !string.IsNullOrEmpty(AccessToken));

            StatisticsDataCommand = new Command(
                async () =>
                {
                    try
                    {
                        // This command uses DefaultCredentials rather than the access token, and
                        // its canExecute is always true, so it runs without sign-in. It does not
                        // set IsBusy, and the empty catch leaves the earlier values in place on
                        // failure.
                        using var service = new RewardsAPI(new DefaultCredentials())
                        {
                            BaseUri = new Uri(Constants.BaseUri)
                        };

                        var response = await service.GetOverviewDataAsync();

                        if (response != null)
                        {
                            TotalAvailable = response.Total ?? default;

                            // A missing MostRecentBounties list leaves the collection untouched.
                            response.MostRecentBounties?.ForEach(x =>
                            {
                                // A bounty is added only if its Id is not already present, and
                                // existing entries are never updated or removed. For example,
                                // holding A and B and receiving B and C adds only C.
                                if (!MostRecentBounties.Select(a => a.Id).Any(b => b.Equals(x.Id)))
                                {
                                    MostRecentBounties.Add(new BountyInfo
                                    {
                                        Id = x.Id,
                                        Amount = Convert.ToDecimal(x.Amount ?? default),
                                        Title = x.Title,
                                        TargetMany = x.TargetMany
                                    });
                                }
                            });
                        }
                    }
                    catch (Exception)
                    {
                    }
                },
                () => true);
        }
    }
}
