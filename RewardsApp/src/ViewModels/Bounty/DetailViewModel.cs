/*
 * Backs a bounty detail page. GetBountyDetailCommand fetches one aggregate from the rewards
 * service and copies it into BountyInfo, BountyPublisher and BountyAccepters. From the same data
 * it works out which of the accept and view-acception buttons show, and ExecuteState and
 * AuditState are then read from BountyInfo. The other action commands send the loaded bounty's Id,
 * so they expect the detail load to have run first. Each network command builds its own RewardsAPI
 * client from AccessToken and Constants.BaseUri and maps an HTTP status to a localized
 * ErrorMessage, while pictures are cached as JPEG files in one folder per bounty id.
 */
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Bounty
{
    /// <summary>
    /// Preserve with AllMembers asks the Xamarin linker to keep every member, so members that are
    /// reached only by name through bindings are not stripped.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class DetailViewModel : BaseViewModel, ISharedViewModel
    {
        /// <summary>
        /// The detail load computes the accept and view-acception flags from the fetched data,
        /// while the audit flag is copied straight from the caller's arguments.
        /// </summary>
        private bool showAuditButtons, showAcceptButton, showViewAcceptionButton;
        BountyInfo bountyInfo;
        BountyPublisher bountyPublisher;
        string newComment;
        string reportContent;

        public bool ShowAuditButtons { get => showAuditButtons; set => SetProperty(ref showAuditButtons, value); }

        public bool ShowAcceptButton { get => showAcceptButton; set => SetProperty(ref showAcceptButton, value); }

        public bool ShowViewAcceptionButton { get => showViewAcceptionButton; set => SetProperty(ref showViewAcceptionButton, value); }

        /// <summary>
        /// Replaced as a whole on each successful detail load. ExecuteState and AuditState are
        /// computed from it, but this setter does not raise them, so the load raises them itself.
        /// </summary>
        public BountyInfo BountyInfo { get => bountyInfo; set => SetProperty(ref bountyInfo, value); }

        public BountyPublisher BountyPublisher { get => bountyPublisher; set => SetProperty(ref bountyPublisher, value); }

        /// <summary>
        /// Read from the loaded bounty: ended once its end moment has passed, else closed, taken
        /// (a taker waits or trades), running or not yet started.
        /// </summary>
        public BountyExecuteState ExecuteState
        {
            get
            {
                // Expiry is checked before status, so a bounty whose ExpireMoment has passed reads
                // as expired even when its status is completed or accepted. An ExpireMoment that
                // does not parse, or a null BountyInfo, skips this check.
                var now = DateTimeOffset.Now;
                if (DateTimeOffset.TryParse(BountyInfo?.ExpireMoment, out var expire) && expire <= now)
                    return BountyExecuteState.BountyExpired;
                // Any other status, including null and created, falls through to the start-time
                // test below.
                switch (BountyInfo?.Status)
                {
                    case "completed":
                        return BountyExecuteState.BountyCompleted;
                    case "accepted":
                    case "trading":
                        return BountyExecuteState.BountyAccepted;
                }
                // Only a parsable start moment later than now gives UnStarted, and a missing or
                // unparsable one counts as started. Example: with no BountyInfo loaded, neither
                // time parses and the status is null, so the result is BountyStarted.
                return DateTimeOffset.TryParse(BountyInfo?.StartMoment, out var start) && start > now ? BountyExecuteState.BountyUnStarted : BountyExecuteState.BountyStarted;
            }
        }

        /// <summary>
        /// A bounty stays "created" until it passes its review; the bounty carries no other trace
        /// of the review.
        /// </summary>
        public BountyAuditState AuditState => BountyInfo?.Status == "created" ? BountyAuditState.AuditUnAuthorized : BountyAuditState.AuditPassed;

        public string NewComment { get => newComment; set => SetProperty(ref newComment, value); }

        public string ReportContent { get => reportContent; set => SetProperty(ref reportContent, value); }

        /// <summary>
        /// Holds anonymous objects rather than a model type, so anything that reads the items has
        /// to use ImageSource and Ratio by name.
        /// </summary>
        public ObservableCollection<object> BountyImages { get; } = new ObservableCollection<object>();

        /// <summary>
        /// Filled by the detail load and cleared at its start.
        /// </summary>
        public ObservableCollection<BountyAccepter> BountyAccepters { get; } = new ObservableCollection<BountyAccepter>();

        /// <summary>
        /// Filled only by GetBountyCommentsCommand. Posting a comment does not add to it.
        /// </summary>
        public ObservableCollection<BountyComment> BountyComments { get; } = new ObservableCollection<BountyComment>();

        public Command GetBountyCommentsCommand { get; }

        public Command PostCommentCommand { get; }

        public Command<GetBountyDetailCommandArgs> GetBountyDetailCommand { get; }

        public Command AcceptBountyCommand { get; }

        public Command<Guid?> StartTradeCommand { get; }

        public Command<Guid?> RejectAcceptionCommand { get; }

        public Command CancelAcceptionCommand { get; }

        public Command ReportBountyCommand { get; }

        public Command<string> GetBountyImageCommand { get; }

        public Command<string> EmployeeAuditPassCommand { get; }

        public Command<string> EmployeeAuditRejectCommand { get; }

        /// <summary>
        /// Every command is built here. Each canExecute needs a non-empty AccessToken, and all but
        /// the image command also need IsBusy to be false.
        /// </summary>
        public DetailViewModel()
        {
            // Approves the bounty whose id is passed in. Its canExecute offers it only when
            // IsEmployee is true and the id is not null.
            EmployeeAuditPassCommand = new Command<string>(async bountyId =>
            {
                // Set before the request. The finally block resets it after both success and
                // failure.
                IsBusy = true;

                try
                {
                    // The using declaration disposes the client when the lambda ends, so no client
                    // outlives one command run.
                    using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri),
                    };
                    await service.AuditBountyAsync(new BountyAuditBindingModel()
                    {
                        Pass = true,
                        BountyId = bountyId,
                    });
                    // Clears the message left by an earlier failure. The two audit commands are
                    // the only ones here that touch ErrorMessage on success.
                    ErrorMessage = string.Empty;
                }
                catch (Exception e)
                {
                    // Only HTTP errors from the generated client carry a status code. Network and
                    // other exceptions get the generic text.
                    if (e is Microsoft.Rest.HttpOperationException httpEx)
                    {
                        // A 409 Conflict gets its own text, and every other status maps to the
                        // default.
                        ErrorMessage = httpEx.Response.StatusCode switch
                        {
                            HttpStatusCode.Conflict => Language.AuditPass409,
                            _ => Language.AuditPassDefaultError,
                        };
                    }
                    else
                    {
                        ErrorMessage = Language.AuditPassDefaultError;
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }, bountyId => bountyId is not null && IsEmployee.GetValueOrDefault() && !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(AccessToken));

            // Follows the same flow as the pass command, but sends Pass false and uses its own
            // error texts.
            EmployeeAuditRejectCommand = new Command<string>(async bountyId =>
            {
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri),
                    };
                    await service.AuditBountyAsync(new BountyAuditBindingModel()
                    {
                        Pass = false,
                        BountyId = bountyId,
                    });
                    ErrorMessage = string.Empty;
                }
                catch (Exception e)
                {
                    if (e is Microsoft.Rest.HttpOperationException httpEx)
                    {
                        ErrorMessage = httpEx.Response.StatusCode switch
                        {
                            HttpStatusCode.Conflict => Language.AuditReject409,
                            _ => Language.AuditRejectDefaultError,
                        };
                    }
                    else
                    {
                        ErrorMessage = Language.AuditRejectDefaultError;
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }, bountyId => bountyId is not null && IsEmployee.GetValueOrDefault() && !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(AccessToken));

            // Loads the pictures for the bounty id from its cache folder when that folder exists.
            // Otherwise it fetches them from the server and fills the folder.
            GetBountyImageCommand = new Command<string>(async id =>
            {
                string imageCacheFolder = null;
                try
                {
                    // Cleared first so that pictures from a bounty shown earlier never mix with
                    // these. This command does not set IsBusy, and its canExecute ignores it.
                    BountyImages.Clear();

                    // The folder is named after the raw bounty id under LocalApplicationData, so
                    // each bounty has exactly one cache folder.
                    imageCacheFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), id);
                    // The existence of the folder alone selects the cache path. A folder that
                    // exists but holds no files shows no pictures and makes no request.
                    if (System.IO.Directory.Exists(imageCacheFolder))
                    {
                        var images = System.IO.Directory.EnumerateFiles(imageCacheFolder);
                        if (images is not null && images.Any())
                        {
                            images.ForEach(x =>
                            {
                                // Each cached file is decoded and then re-encoded as JPEG at
                                // quality 100 before it is shown.
                                var bitmap = SKBitmap.Decode(x);
                                var imageData = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Jpeg, 100);
                                // Width over height as a double, so a 1200 by 800 picture gives
                                // 1.5. Without the cast, integer division would give 1.
                                var scale = bitmap.Width / (double)bitmap.Height;
                                // Items carry ImageSource and Ratio, the names the item template
                                // binds to. The stream factory reopens the encoded data each time
                                // the image is read.
                                BountyImages.Add(new { ImageSource = ImageSource.FromStream(() => imageData.AsStream()), Ratio = scale });
                            });
                        }
                    }
                    else
                    {
                        using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                        {
                            BaseUri = new Uri(Constants.BaseUri),
                        };
                        // Reached only when no cache folder exists. The folder is created only
                        // when the server returns at least one picture, so an empty answer is
                        // fetched again on the next view.
                        var bountyImages = await service.GetBountyImagesAsync(id);
                        if (bountyImages is not null && bountyImages.Any())
                        {
                            System.IO.Directory.CreateDirectory(imageCacheFolder);
                            bountyImages.ForEach(x =>
                            {
                                // Content is expected to start with a JPEG base64 data header.
                                // That many characters are dropped and the rest is decoded as
                                // base64, and any Content that fails this throws into the catch
                                // below.
                                var prefixLength = "data:image/jpeg;base64,".Length;
                                var bitmap = SKBitmap.Decode(Convert.FromBase64String(x.Content.Substring(prefixLength)));
                                var imageData = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Jpeg, 100);
                                var scale = bitmap.Width / (double)bitmap.Height;
                                BountyImages.Add(new { ImageSource = ImageSource.FromStream(() => imageData.AsStream()), Ratio = scale });

                                // Each picture is saved as its Name plus .JPEG. FileMode.Create
                                // overwrites an existing file, so two pictures with the same Name
                                // leave only the last one on disk.
                                using var wstream = System.IO.File.Open(System.IO.Path.Combine(imageCacheFolder, x.Name + ".JPEG"), System.IO.FileMode.Create);
                                imageData.SaveTo(wstream);
                            });
                        }
                    }
                }
                catch (Exception)
                {
                    // Picture failures are silent. The list keeps whatever was added before the
                    // error; a folder that holds only part of the pictures would pass for a
                    // complete cache, so it goes and the next view asks the server again.
                    if (imageCacheFolder != null && System.IO.Directory.Exists(imageCacheFolder))
                        System.IO.Directory.Delete(imageCacheFolder, true);
                    return;
                }
            }, id => !string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(AccessToken));

            // Sends ReportContent against the loaded bounty. Its canExecute refuses an empty
            // report.
            ReportBountyCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    // BountyInfo must already be loaded. If it is null, reading its Id throws and
                    // the generic report error is shown.
                    await service.ReportBountyAsync(new ReportBindingModel()
                    {
                        BountyId = BountyInfo.Id?.ToString(),
                        Content = ReportContent,
                    });
                }
                catch (Exception e)
                {
                    if (e is Microsoft.Rest.HttpOperationException httpEx)
                    {
                        // 400, 405 and 409 each get their own text, and any other status gets the
                        // default.
                        ErrorMessage = httpEx.Response.StatusCode switch
                        {
                            HttpStatusCode.BadRequest => Language.Report400,
                            HttpStatusCode.MethodNotAllowed => Language.Report405,
                            HttpStatusCode.Conflict => Language.Report409,
                            _ => Language.ReportDefaultError,
                        };
                    }
                    else
                    {
                        ErrorMessage = Language.ReportDefaultError;
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }, () => !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(ReportContent) && !string.IsNullOrEmpty(AccessToken));

            // Sends only the loaded bounty's id, so no command parameter is needed.
            CancelAcceptionCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    await service.CancelAcceptionAsync(new CancelAcceptionBindingModel()
                    {
                        BountyId = BountyInfo.Id?.ToString(),
                    });
                }
                catch (Exception e)
                {
                    if (e is Microsoft.Rest.HttpOperationException httpEx)
                    {
                        // 405, 403 and 412 get specific texts, and any other status gets the
                        // default.
                        ErrorMessage = httpEx.Response.StatusCode switch
                        {
                            HttpStatusCode.MethodNotAllowed => Language.CancelAcception405,
                            HttpStatusCode.Forbidden => Language.CancelAcception403,
                            HttpStatusCode.PreconditionFailed => Language.CancelAcception412,
                            _ => Language.CancelAcceptionDefaultError,
                        };
                    }
                    else
                    {
                        ErrorMessage = Language.CancelAcceptionDefaultError;
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }, () => !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(AccessToken));

            // Takes the accepter to reject as its parameter. Its canExecute refuses both null and
            // Guid.Empty.
            RejectAcceptionCommand = new Command<Guid?>(async accepterId =>
            {
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    await service.RejectAcceptionAsync(new RejectAcceptionBindingModel()
                    {
                        BountyId = BountyInfo.Id?.ToString(),
                        AccepterId = accepterId?.ToString(),
                    });
                }
                catch (Exception e)
                {
                    if (e is Microsoft.Rest.HttpOperationException httpEx)
                    {
                        // Five statuses have their own texts here: 405, 403, 409, 410 and 412.
                        ErrorMessage = httpEx.Response.StatusCode switch
                        {
                            HttpStatusCode.MethodNotAllowed => Language.RejectAcception405,
                            HttpStatusCode.Forbidden => Language.RejectAcception403,
                            HttpStatusCode.Conflict => Language.RejectAcception409,
                            HttpStatusCode.Gone => Language.RejectAcception410,
                            HttpStatusCode.PreconditionFailed => Language.RejectAcception412,
                            _ => Language.RejectAcceptionDefaultError,
                        };
                    }
                    else
                    {
                        ErrorMessage = Language.RejectAcceptionDefaultError;
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }, accepterId => accepterId.HasValue && accepterId.GetValueOrDefault() != default && !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(AccessToken));

            // Asks the server to open a trade between the loaded bounty and the given accepter.
            // The parameter rules are the same as for rejecting.
            StartTradeCommand = new Command<Guid?>(async accepterId =>
            {
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    await service.CreateTradeAsync(new TradeCreateBindingModel()
                    {
                        BountyId = BountyInfo.Id?.ToString(),
                        AccepterId = accepterId?.ToString(),
                    });
                }
                catch (Exception e)
                {
                    if (e is Microsoft.Rest.HttpOperationException httpEx)
                    {
                        ErrorMessage = httpEx.Response.StatusCode switch
                        {
                            HttpStatusCode.Forbidden => Language.StartTrade403,
                            HttpStatusCode.MethodNotAllowed => Language.StartTrade405,
                            HttpStatusCode.Conflict => Language.StartTrade409,
                            HttpStatusCode.PreconditionFailed => Language.StartTrade412,
                            _ => Language.StartTradeDefaultError,
                        };
                    }
                    else
                    {
                        ErrorMessage = Language.StartTradeDefaultError;
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }, accepterId => accepterId.HasValue && accepterId.GetValueOrDefault() != default && !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(AccessToken));

            // Reloads the comments for the loaded bounty. The list is cleared before the request,
            // so a failure leaves it empty or partly filled, and the error is dropped without
            // setting ErrorMessage.
            GetBountyCommentsCommand = new Command(async () =>
            {
                BountyComments.Clear();
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };

                    var comments = await service.GetCommentsAsync(BountyInfo.Id?.ToString());
                    if (comments is not null && comments.Any())
                    {
                        // Each service comment is copied into the app model in the order the
                        // service returned it.
                        comments.ForEach(x => 
                            BountyComments.Add(new Models.BountyComment()
                            { 
                                Id = x.Id,
                                CommenterId = x.CommenterId,
                                CommenterName = x.CommenterName,
                                Content = x.Content,
                                CommentTime = x.CommentTime,
                            }));
                    }
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    IsBusy = false;
                }
            }, () => !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(AccessToken));

            // Posts NewComment for the loaded bounty. Its canExecute rejects text that is empty or
            // only whitespace.
            PostCommentCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    await service.PostCommentAsync(new BountyPostCommentBindingModel()
                    {
                        BountyId = BountyInfo.Id?.ToString(),
                        Comment = NewComment,
                    });

                    // Cleared only after the request succeeds, so after a failure the typed text
                    // stays for another try. The comment list is not reloaded here.
                    NewComment = null;
                }
                catch (Exception e)
                {
                    if (e is Microsoft.Rest.HttpOperationException httpEx)
                    {
                        ErrorMessage = httpEx.Response.StatusCode switch
                        {
                            HttpStatusCode.BadRequest => Language.PostComment400,
                            HttpStatusCode.Forbidden => Language.PostComment403,
                            HttpStatusCode.Locked => Language.PostComment423,
                            _ => Language.PostCommentDefaultError,
                        };
                    }
                    else
                    {
                        ErrorMessage = Language.PostCommentDefaultError;
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }, () => !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(AccessToken) && !string.IsNullOrWhiteSpace(NewComment));

            // Accepts the loaded bounty. Its canExecute refuses employees, in line with the
            // non-employee rule in ShowAcceptButton.
            AcceptBountyCommand = new Command(async () => 
            {
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    // This binding model takes the bounty id through its constructor rather than
                    // through an initializer.
                    await service.AcceptBountyAsync(new BountyAcceptionBindingModel(BountyInfo.Id?.ToString()));
                }
                catch (Exception e)
                {
                    if (e is Microsoft.Rest.HttpOperationException httpEx)
                    {
                        ErrorMessage = httpEx.Response.StatusCode switch
                        {
                            HttpStatusCode.Forbidden => Language.AcceptBounty403,
                            HttpStatusCode.NotFound => Language.AcceptBounty404,
                            HttpStatusCode.NotAcceptable => Language.AcceptBounty406,
                            HttpStatusCode.Locked => Language.AcceptBounty423,
                            HttpStatusCode.Conflict => Language.AcceptBounty409,
                            _ => Language.AcceptBountyDefaultError,
                        };
                    }
                    else
                    {
                        ErrorMessage = Language.AcceptBountyDefaultError;
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }, () => !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(AccessToken) && !IsEmployee.GetValueOrDefault());

            // Loads everything the page shows for args.BountyId in one aggregate request. The
            // canExecute reads args.BountyId, so args itself must not be null.
            GetBountyDetailCommand = new Command<GetBountyDetailCommandArgs>(async (GetBountyDetailCommandArgs args) =>
            {
                // Reset before the request so that a failed load never leaves an accept button or
                // accepters from the previous bounty. BountyInfo and BountyPublisher keep their
                // old values if the load fails.
                ShowAcceptButton = false;
                BountyAccepters.Clear();
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    var detailData = await service.GetBountyAggregateAsync(args.BountyId);

                    // Taken from the caller rather than from IsEmployee. The audit commands check
                    // IsEmployee themselves.
                    ShowAuditButtons = args.ShowAuditButtons;
                    // True only for a non-employee who is not the publisher, while the bounty is
                    // neither created nor completed, and who is not already an accepter; a null
                    // accepter list counts as none. Example: with status accepted, another
                    // publisher and accepters A and B, user C gets true, while user B gets false.
                    ShowAcceptButton = !IsEmployee.GetValueOrDefault() && detailData.Publisher.Id?.ToString() != UserId && detailData.Bounty.Status != "created" && detailData.Bounty.Status != "completed" && (detailData.Accepters?.All(x => x.Id?.ToString() != UserId) ?? true);
                    // Needs at least one accepter, and the user must be one of them or the
                    // publisher. With no accepters it stays false even for the publisher.
                    ShowViewAcceptionButton = detailData.Accepters is not null && detailData.Accepters.Any() && (detailData.Accepters.Any(x => x.Id?.ToString() == UserId) || detailData.Publisher.Id?.ToString() == UserId);

                    // Missing nullable values become their defaults, so an absent Amount reads as
                    // 0 and an absent Id as Guid.Empty. The amount is cast to decimal.
                    BountyInfo = new BountyInfo()
                    {
                        Id = detailData.Bounty.Id ?? default,
                        Title = detailData.Bounty.Title,
                        Amount = (decimal)(detailData.Bounty.Amount ?? default),
                        Category = detailData.Bounty.Category,
                        Location = detailData.Bounty.Location?.ToList<object>(),
                        Description = detailData.Bounty.Description,
                        Managed = detailData.Bounty.Managed ?? default,
                        TargetMany = detailData.Bounty.TargetMany ?? default,
                        StartMoment = detailData.Bounty.StartMoment,
                        ExpireMoment = detailData.Bounty.ExpireMoment,
                        Status = detailData.Bounty.Status,
                        Reported = detailData.Bounty.Reported ?? default,
                        CreateTime = detailData.Bounty.CreateTime,
                    };
                    // ExecuteState and AuditState have no setters and are computed from
                    // BountyInfo, so they are raised here once the new BountyInfo is in place.
                    OnPropertyChanged(nameof(ExecuteState));
                    OnPropertyChanged(nameof(AuditState));

                    BountyPublisher = new BountyPublisher()
                    {
                        Id = detailData.Publisher.Id ?? default,
                        Name = detailData.Publisher.Name,
                        PublishTime = detailData.Publisher.PublishTime,
                        Credit = detailData.Publisher.Credit ?? default,
                    };

                    if (detailData.Accepters is not null && detailData.Accepters.Any())
                    {
                        // CanTradeBeOpened needs the user to be the publisher, and
                        // CanTradeBeCanceled needs the user to be this accepter. Both also need no
                        // trade yet, an AcceptStatus of exactly Normal, and a bounty that is
                        // accepted or trading. new Guid(UserId) throws when UserId is null or not
                        // GUID text, which ends the load in the catch.
                        detailData.Accepters.ForEach(x => BountyAccepters.Add(new BountyAccepter
                        {
                            Id = x.Id ?? default,
                            Name = x.Name,
                            Credit = x.Credit ?? default,
                            AcceptTime = x.AcceptTime,
                            UpdateTime = x.UpdateTime,
                            AcceptStatus = x.AcceptStatus,
                            TradeId = x.TradeInfo?.TradeId,
                            TradeStatus = x.TradeInfo?.TradeStatus,
                            CanTradeBeOpened = (detailData.Publisher.Id ?? default) == new Guid(UserId) && x.TradeInfo == null && x.AcceptStatus == "Normal" && (detailData.Bounty.Status == "accepted" || detailData.Bounty.Status == "trading"),
                            CanTradeBeCanceled = (x.Id ?? default) == new Guid(UserId) && x.TradeInfo == null && x.AcceptStatus == "Normal" && (detailData.Bounty.Status == "accepted" || detailData.Bounty.Status == "trading"),
                        }));
                    }
                }
                catch (Exception)
                {
                    // Any failure gets this one message, including the mapping and the Guid
                    // parsing above; the status code is not examined. Accepters added before the
                    // failure stay in the list.
                    ErrorMessage = Language.GetBountyDetailError;
                }
                finally
                {
                    IsBusy = false;
                }
            }, (GetBountyDetailCommandArgs args) => !string.IsNullOrWhiteSpace(args.BountyId) && !IsBusy.GetValueOrDefault() && !string.IsNullOrEmpty(AccessToken));
        }
    }
}
