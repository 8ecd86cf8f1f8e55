/*
 * Drives a screen for one trade: it loads the trade from the rewards web service, works out which
 * progress steps and which status-change actions to show, changes the trade's status, and reads
 * and posts the trade's chat. GetTradeCommand fetches an aggregate, copies it into Trade and then
 * calls SetupState. SetupState picks a branch by bounty kind, cancellation, the user's role and
 * the current status, and assigns TradeProgresses and AvailableActions. A view sends one action's
 * target status back through ChangeTradeStatusCommand, which does not reload, so GetTradeCommand
 * must run again to show the new state. The two chat commands read Trade.Id, so they depend on
 * GetTradeCommand having set Trade first. All four commands share the inherited IsBusy and
 * AccessToken, and each builds and disposes its own service client per call.
 */
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using Syncfusion.XForms.ProgressBar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Trade
{
    /// <summary>
    /// Preserve keeps every member through the Xamarin linker. The properties and commands are
    /// reached only by name through data binding, so the linker would not otherwise see them used.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TradeViewModel: BaseViewModel, ISharedViewModel
    {
        #region Properties

        /// <summary>
        /// The trade on screen. GetTradeCommand sets it on each successful load and sets it to null
        /// on any load failure. The chat and status commands read only its Id from it.
        /// </summary>
        private TradeInfo trade;
        /// <summary>
        /// Text of the next chat message. PostChatCommand sends it and sets it back to null, not to
        /// an empty string, only after the service call returns without an exception.
        /// </summary>
        private string newChat;
        /// <summary>
        /// Actions the current user may take at the current status. SetupState builds the list, and
        /// GetTradeCommand's catch assigns it. It is null between the reset at the start of a load
        /// and the point where SetupState assigns it.
        /// </summary>
        private List<AvailableAction> availableActions;
        /// <summary>
        /// Steps for the progress view, in display order. Outside a cancellation they are one step
        /// per stage of the flow: five for managed bounties, four for free ones. In a cancellation
        /// there is one step per log, and an entry may be null.
        /// </summary>
        private List<TradeProgress> tradeProgresses;
        /// <summary>
        /// Backing store for TradeChatMessages. A load replaces the whole collection with a new
        /// instance instead of adding to or removing from the old one.
        /// </summary>
        private ObservableCollection<TradeChatMessage> messages;

        /// <summary>
        /// Trade is replaced as one object. Its TradeInfo values are copied from the aggregate once
        /// per load, so it does not follow later server changes until GetTradeCommand runs again.
        /// </summary>
        public TradeInfo Trade
        {
            get
            {
                return trade;
            }

            set
            {
                // The name passed to SetProperty must match the property name exactly, or bound
                // views never see the change. The same holds for the other setters.
                SetProperty(ref trade, value, "Trade");
            }
        }

        /// <summary>
        /// PostChatCommand's canExecute counts null, empty and whitespace-only text as blank, so
        /// the null left after a successful post keeps posting disabled until new text arrives.
        /// </summary>
        public string NewChat {
            get
            {
                return newChat;
            }
            set
            {
                SetProperty(ref newChat, value, "NewChat");
            }
        }

        /// <summary>
        /// Each entry pairs a caption from Language with a target status string. SetupState always
        /// assigns a new list and never edits the old one in place, so a view sees a change only
        /// through this property.
        /// </summary>
        public List<AvailableAction> AvailableActions
        {
            get
            {
                return availableActions;
            }
            set
            {
                SetProperty(ref availableActions, value, "AvailableActions");
            }
        }

        /// <summary>
        /// A plain List, not an observable collection, so adding to the current list would raise no
        /// notification. The code below always assigns a complete new list instead. After a
        /// cancellation the list can hold null entries where a log's status had no matching case.
        /// </summary>
        public List<TradeProgress> TradeProgresses
        {
            get
            {
                return tradeProgresses;
            }
            set
            {
                SetProperty(ref tradeProgresses, value, "TradeProgresses");
            }
        }

        /// <summary>
        /// Posting a message does not add it here. A posted message appears only after
        /// GetTradeChatMessagesCommand loads the chat again and replaces this collection.
        /// </summary>
        public ObservableCollection<TradeChatMessage> TradeChatMessages
        {
            get
            {
                return messages;
            }
            set
            {
                SetProperty(ref messages, value, "TradeChatMessages");
            }
        }

        /// <summary>
        /// GetTradeCommand takes the trade id as its parameter, and ChangeTradeStatusCommand takes
        /// the new status string, in the form found in AvailableActions' TargetTradeStaus.
        /// </summary>
        public Command<string> GetTradeCommand { get; }
        /// <summary>
        /// A null or empty command parameter makes canExecute false, so a button bound with no
        /// parameter stays disabled.
        /// </summary>
        public Command<string> ChangeTradeStatusCommand { get; }
        /// <summary>
        /// Takes no parameter. The trade id comes from Trade, so with no trade loaded the execute
        /// path throws inside its try and the catch sets the list to null.
        /// </summary>
        public Command GetTradeChatMessagesCommand { get; }
        /// <summary>
        /// Takes no parameter. It sends NewChat for the loaded Trade and does not refresh
        /// TradeChatMessages afterwards.
        /// </summary>
        public Command PostChatCommand { get; }

        #endregion

        /// <summary>
        /// Each command opens its own RewardsAPI with the current AccessToken and disposes it with
        /// using. Each command sets IsBusy before its try and clears it in finally, so IsBusy is
        /// false again even after a failure. All four canExecute checks reject while IsBusy is
        /// true.
        /// </summary>
        public TradeViewModel()
        {
            // The execute lambdas are async, so Command runs them without waiting for them.
            // Control returns to the caller at the first await, and results arrive later as
            // property changes on this object.
            PostChatCommand = new Command(execute:async () => {
                IsBusy = true;

                // Building the client is also inside the try, so an invalid base URI ends in the
                // catch with the default message instead of escaping the async lambda.
                // Trade.Id.ToString() on an Id with no value gives an empty string, not null, so
                // such a trade posts with an empty TradeId.
                try
                {
                    // AccessToken is read when the command runs, not when the command is built, so
                    // a token set after construction is used.
                    using (RewardsAPI service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { 
                        BaseUri = new Uri(Constants.BaseUri) 
                    })
                    {
                        // Trade must be loaded. If Trade is null, this line throws inside the try,
                        // and the catch shows the default post-chat error.
                        await service.PostChatAsync(new TradeChatBindingModel()
                        {
                            TradeId = Trade.Id.ToString(),
                            Content = NewChat
                        });

                        // NewChat is cleared only after the post succeeds, so on failure the typed
                        // text stays for another attempt. An empty NewChat also makes canExecute
                        // reject until new text is entered.
                        NewChat = null;
                    }
                }
                catch (Exception e)
                {
                    // Only HttpOperationException carries an HTTP response. A 400 and a 405 get
                    // their own messages; any other status code, or any other exception type, gets
                    // the default message.
                    if (e is Microsoft.Rest.HttpOperationException httpOperationException)
                    {
                        // One localized message is chosen by status code. Example: a 405 response
                        // gives TradePostChat405, a 400 gives TradePostChat400, and a 500 falls to
                        // the discard arm and gives TradePostChatDefaultError.
                        ErrorMessage =
                            httpOperationException.Response.StatusCode switch
                            {
                                HttpStatusCode.BadRequest => Language.TradePostChat400,
                                HttpStatusCode.MethodNotAllowed => Language.TradePostChat405,
                                _ => Language.TradePostChatDefaultError
                            };
                    }
                    else
                    {
                        // Reached for any exception that is not an HttpOperationException, for
                        // example a null Trade or a base URI that cannot be parsed. All of them
                        // show the same default message.
                        ErrorMessage = Language.TradePostChatDefaultError;
                    }
                }
                finally
                {
                    // Runs after the catch, so IsBusy is cleared even when ErrorMessage has just
                    // been set. Nothing in this file clears ErrorMessage after a later success.
                    IsBusy = false;
                }
            }, canExecute: () => {
                // Posting needs text that is not blank, where whitespace alone counts as blank. It
                // also needs no request in flight and a token that is not empty.
                return string.IsNullOrWhiteSpace(NewChat) == false && 
                       IsBusy != true &&
                       string.IsNullOrEmpty(AccessToken) == false;
            });

            // Reloads the whole chat for the current Trade. This command never sets ErrorMessage,
            // so a failed load shows only as TradeChatMessages becoming null.
            GetTradeChatMessagesCommand = new Command(execute: async () =>
            {
                IsBusy = true;

                try
                {
                    // A new client for each load, disposed when the using block ends. This happens
                    // before finally clears IsBusy, so the next command always starts with a new
                    // client.
                    using (RewardsAPI service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { 
                        BaseUri = new Uri(Constants.BaseUri) 
                    })
                    {
                        // A trade without an Id sends null as the trade id. A null Trade throws
                        // and ends in the catch, which sets the messages to null.
                        var chats = await service.GetTradeChatsAsync(Trade.Id.HasValue ? Trade.Id.Value.ToString() : null);

                        // A null or empty result leads to the else branch, which gives an empty
                        // collection rather than null.
                        if (chats != null && chats.Any())
                        {
                            // The old collection is emptied, and the property set to null, before
                            // the new collection is assigned. Views bound to it therefore get a
                            // reset and a null change before the new instance arrives.
                            if (TradeChatMessages != null)
                            {
                                // The Clear reaches any view still bound to the old instance.
                                // Setting the property to null afterwards drops the reference
                                // before the new collection is assigned.
                                TradeChatMessages.Clear();
                                TradeChatMessages = null;
                            }

                            // Copied into the app's TradeChatMessage in the order the service
                            // returns them; no sorting is done here.
                            TradeChatMessages = new ObservableCollection<TradeChatMessage>(chats.Select(x => new TradeChatMessage()
                            {
                                ChatContent = x.ChatContent,
                                ChatterName = x.ChatterName,
                                ChatTime = x.ChatTime
                            }));
                        }
                        else
                        {
                            // An empty collection, not null, means no messages. TradeChatMessages
                            // is null only after a failure, or before the first load.
                            TradeChatMessages = new ObservableCollection<TradeChatMessage>();
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure drops the list to null instead of keeping the old messages, so
                    // stale chat is not shown next to an error.
                    if (TradeChatMessages != null)
                    {
                        // The guard skips both steps when the list is already null, so a repeated
                        // failure assigns nothing.
                        TradeChatMessages.Clear();
                        TradeChatMessages = null;
                    }
                }
                finally
                {
                    IsBusy = false;
                }
            }, canExecute: () => {
                // Loading chat needs only a token that is not empty and no request in flight. The
                // trade is read only inside execute.
                return IsBusy != true &&
                       string.IsNullOrEmpty(AccessToken) == false;
            });

            // Sends the chosen status for the loaded trade. Example: an accepter at Created is
            // offered Fullfilled and FaultedAccepter, and choosing the first sends NewStatus
            // "Fullfilled" with the trade's id.
            ChangeTradeStatusCommand = new Command<string>(execute: async (string newStatus) => {
                IsBusy = true;

                try
                {
                    // Unlike PostChatCommand, a Trade whose Id has no value sends a null TradeId
                    // here rather than an empty string. A null Trade throws and ends in the catch
                    // with TradeStatusChangeError.
                    using (RewardsAPI service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    })
                    {
                        // The status string is sent as given. This command does not reload the
                        // trade, so Trade, TradeProgresses and AvailableActions keep their old
                        // values until GetTradeCommand runs again.
                        await service.ChangeTradeStatusAsync(new TradeStatusChangeBindingModel
                        {
                            TradeId = Trade.Id.HasValue ? Trade.Id.Value.ToString() : null,
                            NewStatus = newStatus
                        });
                    }
                }
                catch (Exception)
                {
                    // Every failure here gets the same message, whatever the HTTP status.
                    ErrorMessage = Language.TradeStatusChangeError;
                }
                finally
                {
                    IsBusy = false;
                }
            }, canExecute: (string newStatus) => {
                // Needs a status that is neither null nor empty, no request in flight, and a token
                // that is not null.
                return string.IsNullOrEmpty(newStatus) == false &&
                       IsBusy != true &&
                       AccessToken != null;
            });

            // Loads one trade by id and rebuilds everything derived from it. The tradeId goes to
            // the service unchanged. The chat is not loaded here; GetTradeChatMessagesCommand has
            // to be run separately once Trade is set.
            GetTradeCommand = new Command<string>(execute: async (string tradeId) => {
                IsBusy = true;

                // Cleared before the request so the previous trade's steps are not shown while
                // loading. If SetupState meets a status that no switch handles, it assigns
                // nothing, and TradeProgresses stays null from here.
                if (TradeProgresses != null)
                {
                    // The guard assigns only when there is something to clear, so an already-null
                    // list is left alone.
                    TradeProgresses = null;
                }

                // Same reason as above: a status that no switch in SetupState handles leaves
                // AvailableActions null, not holding the last trade's actions.
                if (AvailableActions != null)
                {
                    AvailableActions = null;
                }

                // The try starts only after both lists have been cleared. A failed load therefore
                // always shows empty lists, or null ones, and never the previous trade's steps or
                // actions.
                try
                {
                    using (RewardsAPI service = new RewardsAPI(new Microsoft.Rest.TokenCredentials(AccessToken)) { 
                        BaseUri = new Uri(Constants.BaseUri) 
                    })
                    {
                        // aggregate.Trade, .Publisher, .Accepter and .Bounty are used directly, and a
                        // null in any of them throws into the catch. Only aggregate.Employee may be null;
                        // its fields then become null.
                        var aggregate = await service.GetTradeAggregateAsync(tradeId);
                        // Trade changes while TradeProgresses and AvailableActions are still null,
                        // because SetupState has not run yet. Anything reacting to the Trade
                        // change sees the new trade without its steps until SetupState returns.
                        Trade = new TradeInfo
                        {
                            Id = aggregate.Trade.Id,
                            Status = aggregate.Trade.Status,
                            PublisherId = aggregate.Publisher.PublisherId,
                            PublisherName = aggregate.Publisher.PublisherName,
                            PublisherCredit = aggregate.Publisher.Credit,
                            AccepterId = aggregate.Accepter.AccepterId,
                            AccepterName = aggregate.Accepter.AccepterName,
                            AccepterCredit = aggregate.Accepter.Credit,
                            EmployeeId = aggregate.Employee?.EmployeeId,
                            EmployeeName = aggregate.Employee?.EmployeeName,
                            BountyId = aggregate.Bounty.BountyId,
                            BountyTitle = aggregate.Bounty.Title,
                            BountyAmount = aggregate.Bounty.Amount,
                            BountyManaged = aggregate.Bounty.Managed,
                            CreateTime = aggregate.Trade.CreateTime,
                            UpdateTime = aggregate.Trade.UpdateTime
                        };

                        // SetupState runs after Trade is assigned. If it throws, the catch below
                        // still sets Trade back to null, so the screen never shows a trade without
                        // its steps.
                        SetupState(aggregate);
                    }
                }
                catch (Exception)
                {
                    // Any failure, whether from the request, a null part of the aggregate or a
                    // Single in SetupState, leaves Trade null. Both lists become empty, not null.
                    // Only an unhandled status, with no exception, leaves the lists null.
                    Trade = null;
                    
                    // Array.Empty<T>().ToList() makes a new empty List on each call, so the two
                    // properties never share a list instance and each can later be replaced on its
                    // own.
                    TradeProgresses = Array.Empty<TradeProgress>().ToList();
                    AvailableActions = Array.Empty<AvailableAction>().ToList();
                }
                finally
                {
                    IsBusy = false;
                }
            }, canExecute: (string tradeId) => {                
                // tradeId must not be null. An empty string passes this check and goes to the
                // service unchanged.
                return tradeId != null &&
                       IsBusy != true &&
                       string.IsNullOrEmpty(AccessToken) == false;
            });
        }

        /// <summary>
        /// Builds the progress steps and the actions on offer from the aggregate. It decides in
        /// this order: bounty kind (managed or free), then whether the trade is cancelled, then the
        /// user's role, then the current status. Each completed step takes its time from the log
        /// whose target status matches, using Single. So every status the trade has passed through
        /// must appear exactly once in TradeLogs. If one is missing or repeated, Single throws, and
        /// the catch in GetTradeCommand sets Trade to null and empties both lists.
        /// </summary>
        void SetupState(TradeAggregateTransferModel result)
        {
            // Managed is nullable. Only true selects the managed flow; null and false both select
            // the free flow.
            bool isManaged = result.Bounty.Managed == true;
            // Ids are turned into strings and compared with UserId. The role tests below run in
            // the order publisher, accepter, employee, so a user who matches more than one role
            // gets only the first branch that matches.
            bool userIsPublisher = result.Publisher.PublisherId?.ToString() == UserId;
            // Ids are compared as strings with ==, so the match is exact and case-sensitive.
            // Example: when UserId is null and the trade has no accepter id, null == null is true
            // and the user counts as accepter.
            bool userIsAccepter = result.Accepter.AccepterId?.ToString() == UserId;
            // With no employee on the trade, the left side is null. The test is then true only
            // when UserId is also null.
            bool userIsEmployee = result.Employee?.EmployeeId?.ToString() == UserId;

            // Status is a plain string, and every test below compares it exactly. A status that
            // differs in case, or one no branch lists, matches no case and leaves both lists as
            // they were before SetupState.
            var status = result.Trade.Status;
            // TradeLogs supplies the times on completed steps. It is read only by the cancellation
            // branches and by the Single calls, so the no-party branches never touch it. If it is
            // null, Select or Single throws, and GetTradeCommand's catch then sets Trade to null.
            var logs = result.TradeLogs;

            //Managed Bounty
            if (isManaged)
            {
                //Cancelled Managed Bounty
                if (status == "FaultedAccepter" ||
                   status == "FaultedPublisher" ||
                   status == "FaultedEmployee")
                {
                    // A cancelled trade shows its history instead of the fixed five-step plan: one
                    // completed step per log, in the order TradeLogs gives. For example, logs
                    // Created, Fullfilled, FaultedPublisher give three completed steps. Only the
                    // seven statuses below get a step; a log with any other target status maps to
                    // null in the list. This runs before any role test, so every user, even one
                    // who is none of the parties, sees the same history.
                    TradeProgresses = logs.Select(log =>
                    {
                        // The title is chosen by each log's own target status, not by the trade's
                        // current status. So the history lists every stage the trade passed
                        // through, ending with the cancellation.
                        switch (log.TargetTradeStatus)
                        {
                            // Example: a log whose target is Created becomes a completed step with
                            // the managed Created title and that log's time as OperateMoment.
                            case "Created":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            case "Fullfilled":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            case "PaidToPlatform":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            case "PaidToAccepter":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            // FaultedEmployee has a case only in this managed history. The free
                            // history switch below has no case for it.
                            case "FaultedEmployee":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFaultedEmployeeTitle,
                                    Description = Language.TradeStatusManagedFaultedEmployeeDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            case "FaultedAccepter":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFaultedAccepterTitle,
                                    Description = Language.TradeStatusManagedFaultedAccepterDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            case "FaultedPublisher":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFaultedPublisherTitle,
                                    Description = Language.TradeStatusManagedFaultedPublisherDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            // ToList keeps a null for each unmatched log at that log's position.
                            // Example: logs Created, Finished, FaultedPublisher give a completed
                            // step, a null, then a completed step.
                            default:
                                return null;
                        }
                    }).ToList();

                    // A cancelled trade offers no actions. The return skips the role branches, so
                    // their lists never overwrite this one.
                    AvailableActions = Array.Empty<AvailableAction>().ToList();

                    // Without this return, a user who is no party would fall through to the final
                    // else and have the history replaced by empty lists. The role switches would
                    // match no Faulted status and assign nothing.
                    return;
                }

                // The managed flow has five steps: Created, Fullfilled, PaidToPlatform,
                // PaidToAccepter, Finished. Steps up to the current status are Completed with
                // their log time, the next one is InProgress, and the rest are NotStarted. A
                // managed status not listed in a role's switch (for example "Paid", which only the
                // free flow uses) assigns nothing.
                if (userIsPublisher)
                {
                    // The publisher's switch covers the five stages of the managed flow. A Faulted
                    // status never reaches it, because the cancellation check has already
                    // returned.
                    switch (status)
                    {
                        case "Created":
                            // For the publisher at Created, the fulfil step is InProgress, as in
                            // the accepter and employee views.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    // The Created step takes its time from the one log targeting
                                    // Created. Example: with two Created logs, or none, Single
                                    // throws, and the load ends with Trade null and both lists
                                    // empty.
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // At Created the publisher may only cancel. TargetTradeStaus is the
                            // status string to pass to ChangeTradeStatusCommand, so its spelling
                            // must match the statuses the switches compare against.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusManagedActionCancel,
                                    TargetTradeStaus = "FaultedPublisher"
                                }
                            };
                            break;

                        // "Fullfilled" is spelled this way in every comparison and every
                        // TargetTradeStaus in this file. Changing one spelling breaks matching
                        // against the other.
                        case "Fullfilled":
                            // At Fullfilled two logs are needed, Created and Fullfilled, each
                            // exactly once. Logs for other statuses are ignored here, even a stray
                            // PaidToPlatform one.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // After fulfilment the publisher either pays the platform or cancels.
                            // Paying moves the trade to PaidToPlatform, where the publisher keeps
                            // only the cancel action.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    // Paying the platform sends PaidToPlatform. After a reload,
                                    // that status is where the employee is offered the
                                    // pay-to-accepter and cancel actions.
                                    Caption = Language.TradeStatusManagedActionPayToPlatform,
                                    TargetTradeStaus = "PaidToPlatform"
                                },

                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusManagedActionCancel,
                                    TargetTradeStaus = "FaultedPublisher"
                                }
                            };
                            break;

                        case "PaidToPlatform":
                            // Three logs are needed: Created, Fullfilled and PaidToPlatform. The
                            // fourth step, payment to the accepter, is InProgress and has no time
                            // yet.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToPlatform").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // At PaidToPlatform the publisher can only cancel. The pay-to-accepter
                            // action is offered only in the employee branch.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    // In the managed flow the publisher cancels with
                                    // FaultedPublisher at Created, Fullfilled and PaidToPlatform.
                                    // From PaidToAccepter on, the publisher has no cancel.
                                    Caption = Language.TradeStatusManagedActionCancel,
                                    TargetTradeStaus = "FaultedPublisher"
                                }
                            };
                            break;

                        case "PaidToAccepter":
                            // This status needs four logs, Created, Fullfilled, PaidToPlatform and
                            // PaidToAccepter, each exactly once. The success step is InProgress
                            // until Finished is logged.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToPlatform").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToAccepter").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.InProgress,
                                }
                            };

                            // Once the accepter has been paid, the publisher's only action is to
                            // finish. There is no cancel here, unlike the accepter's view of the
                            // same status.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    // Finish sends "Finished". The next load then reaches the
                                    // Finished case, which needs a log for Finished as well as the
                                    // four earlier ones.
                                    Caption = Language.TradeStatusManagedActionFinish,
                                    TargetTradeStaus = "Finished"
                                }
                            };
                            break;

                        case "Finished":
                            // Finished needs all five logs, including one for Finished itself.
                            // Every step is Completed and carries a time.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    // Each of the five steps runs its own Single over the logs. A
                                    // trade at Finished fails to load if any one of the five
                                    // statuses is missing from the logs or appears twice.
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToPlatform").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToAccepter").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Finished").LogTime,
                                    StepStatus = StepStatus.Completed,
                                }
                            };

                            // A finished trade offers no actions in any role.
                            AvailableActions = Array.Empty<AvailableAction>().ToList();
                            break;
                    }
                }
                else if (userIsAccepter)
                {
                    // At every status the accepter's step list is the same as the publisher's.
                    // Only the actions differ, and every accepter cancellation uses
                    // FaultedAccepter.
                    switch (status)
                    {
                        case "Created":
                            // One completed step, fulfil InProgress and three NotStarted. Only a
                            // single Created log is needed.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // At Created the accepter can fulfil the bounty or cancel.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    // In the managed flow, fulfilling is offered only here: to the
                                    // accepter at Created.
                                    Caption = Language.TradeStatusManagedActionFulfill,
                                    TargetTradeStaus = "Fullfilled"
                                },

                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusManagedActionCancel,
                                    TargetTradeStaus = "FaultedAccepter"
                                }
                            };
                            break;

                        case "Fullfilled":
                            // Two completed steps, with the platform payment InProgress. Created
                            // and Fullfilled must each be logged exactly once.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // After fulfilment the accepter keeps only cancel. The next move,
                            // paying the platform, belongs to the publisher.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusManagedActionCancel,
                                    TargetTradeStaus = "FaultedAccepter"
                                }
                            };
                            break;

                        case "PaidToPlatform":
                            // At PaidToPlatform all three roles get the same step list. Throughout
                            // the managed flow the steps depend only on the status, and the role
                            // changes only the actions.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToPlatform").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // While payment to the accepter is pending, the accepter can only
                            // cancel. The pay-to-accepter action sits in the employee branch.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusManagedActionCancel,
                                    TargetTradeStaus = "FaultedAccepter"
                                }
                            };
                            break;

                        case "PaidToAccepter":
                            // Four completed steps and success InProgress, the same as the other
                            // roles see at PaidToAccepter. Four logs are needed, Created through
                            // PaidToAccepter.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToPlatform").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToAccepter").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.InProgress,
                                }
                            };

                            // At PaidToAccepter the accepter gets both finish and cancel, while
                            // the publisher gets finish only.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusManagedActionFinish,
                                    TargetTradeStaus = "Finished"
                                },

                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusManagedActionCancel,
                                    TargetTradeStaus = "FaultedAccepter"
                                }
                            };
                            break;

                        case "Finished":
                            // All five steps are completed, each timed by its own log. A missing
                            // or repeated log for any of the five statuses stops the whole load.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToPlatform").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToAccepter").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Finished").LogTime,
                                    StepStatus = StepStatus.Completed,
                                }
                            };

                            // Finished: every step is complete and nothing is left to do.
                            AvailableActions = Array.Empty<AvailableAction>().ToList();
                            break;
                    }
                }
                else if (userIsEmployee)
                {
                    // The employee acts only at PaidToPlatform. At every other status the employee
                    // sees the step list with no actions.
                    switch (status)
                    {
                        case "Created":
                            // The employee's step list at Created matches the other roles' list.
                            // Only the empty action list is different.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // At Created the employee only watches; fulfilling is the accepter's
                            // step.
                            AvailableActions = Array.Empty<AvailableAction>().ToList();
                            break;

                        case "Fullfilled":
                            // Needs the Created and Fullfilled logs. The platform payment is
                            // InProgress, and the employee has no action until the publisher pays.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // At Fullfilled the employee waits for the publisher to pay the
                            // platform.
                            AvailableActions = Array.Empty<AvailableAction>().ToList();
                            break;

                        case "PaidToPlatform":
                            // Three completed steps, with payment to the accepter InProgress. This
                            // is the only managed status at which the employee's actions are not
                            // empty.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToPlatform").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // The employee either pays the accepter or cancels with
                            // FaultedEmployee. This is the only place that status is offered, and
                            // it is also the only way a managed trade reaches that cancelled
                            // status from this screen.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    // Paying the accepter sends PaidToAccepter. After a reload the
                                    // employee reaches the next case, which offers no actions.
                                    Caption = Language.TradeStatusManagedActionPayToAccepter,
                                    TargetTradeStaus = "PaidToAccepter"
                                },

                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusManagedActionCancel,
                                    TargetTradeStaus = "FaultedEmployee"
                                }
                            };
                            break;

                        case "PaidToAccepter":
                            // Four completed steps, needing one log each for Created, Fullfilled,
                            // PaidToPlatform and PaidToAccepter. Success stays InProgress.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToPlatform").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToAccepter").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    StepStatus = StepStatus.InProgress,
                                }
                            };

                            // After paying the accepter, the employee has nothing left to do;
                            // finishing is up to the publisher or the accepter.
                            AvailableActions = Array.Empty<AvailableAction>().ToList();
                            break;

                        case "Finished":
                            // All five steps are completed, and each shows the time of the log for
                            // its own status.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedCreatedTitle,
                                    Description = Language.TradeStatusManagedCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedFulfilledTitle,
                                    Description = Language.TradeStatusManagedFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToPlatformTitle,
                                    Description = Language.TradeStatusManagedPaidToPlatformDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToPlatform").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedPaidToAccepterTitle,
                                    Description = Language.TradeStatusManagedPaidToAccepterDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "PaidToAccepter").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusManagedSuccessTitle,
                                    Description = Language.TradeStatusManagedSuccessDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Finished").LogTime,
                                    StepStatus = StepStatus.Completed,
                                }
                            };

                            // A finished managed trade offers the employee no actions, the same as
                            // the other roles.
                            AvailableActions = Array.Empty<AvailableAction>().ToList();
                            break;
                    }
                }
                else
                {
                    // The user is not the publisher, the accepter or the employee of a managed
                    // bounty, so there are no steps and no actions to show.
                    TradeProgresses = Array.Empty<TradeProgress>().ToList();
                    // Neither list here reads the logs, so a missing or empty TradeLogs does not
                    // matter on this path.
                    AvailableActions = Array.Empty<AvailableAction>().ToList();
                }
            }
            else//Free Bounty
            {
                //Cancelled Free Bounty
                if (status == "FaultedAccepter" ||
                   status == "FaultedPublisher")
                {
                    // Same log-history view as for managed bounties, with the free titles. Only
                    // these four statuses get a step, and any other log maps to null. The list
                    // length equals the number of logs. For example, Created and FaultedAccepter
                    // give two completed steps.
                    TradeProgresses = logs.Select(log =>
                    {
                        // Each log is switched on its own target status, as in the managed
                        // history, but with the free titles and only four cases.
                        switch (log.TargetTradeStatus)
                        {
                            // Example: a Created log becomes a completed step with the free
                            // Created title and that log's time.
                            case "Created":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeCreatedTitle,
                                    Description = Language.TradeStatusFreeCreatedDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            case "Fullfilled":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFulfilledTitle,
                                    Description = Language.TradeStatusFreeFulfilledDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            case "FaultedAccepter":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFaultedAccepterTitle,
                                    Description = Language.TradeStatusFreeFaultedAccepterDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            case "FaultedPublisher":
                                return new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFaultedPublisherTitle,
                                    Description = Language.TradeStatusFreeFaultedPublisherDesc,
                                    OperateMoment = log.LogTime,
                                    StepStatus = StepStatus.Completed,
                                };

                            default:
                                // A Paid or Finished log has no case in this switch, so it leaves
                                // a null entry at its position in the history.
                                return null;
                        }
                    }).ToList();

                    // Once a free trade is cancelled, it offers no actions in any role.
                    AvailableActions = Array.Empty<AvailableAction>().ToList();

                    // Stops here so that the role branches below never run for a cancelled free
                    // trade, and the final else does not overwrite the history.
                    return;
                }

                // The free flow has four steps: Created, Fullfilled, Paid, Finished. There is no
                // platform step and no employee branch, so an employee of a free bounty reaches
                // the else branch below and gets empty lists. A status these switches do not list,
                // such as PaidToPlatform, assigns nothing.
                if (userIsPublisher)
                {
                    // A free trade with status FaultedEmployee is not caught by the cancellation
                    // check above and matches no case in this switch. Both lists then stay null
                    // from GetTradeCommand's reset.
                    switch (status)
                    {
                        case "Created":
                            // Unlike the managed publisher view, the free publisher at Created
                            // sees the fulfil step InProgress.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    // Free flow at Created: one completed step, fulfil InProgress,
                                    // and Paid and success NotStarted. Only a single Created log
                                    // is needed.
                                    Title = Language.TradeStatusFreeCreatedTitle,
                                    Description = Language.TradeStatusFreeCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFulfilledTitle,
                                    Description = Language.TradeStatusFreeFulfilledDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreePaidTitle,
                                    Description = Language.TradeStatusFreePaidDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeSuccessTitle,
                                    Description = Language.TradeStatusFreeSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // At Created the free publisher may only cancel, using
                            // FaultedPublisher.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusFreeActionCancel,
                                    TargetTradeStaus = "FaultedPublisher"
                                }
                            };
                            break;

                        case "Fullfilled":
                            // Two completed steps, with Paid InProgress. Created and Fullfilled
                            // must each be logged exactly once.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeCreatedTitle,
                                    Description = Language.TradeStatusFreeCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFulfilledTitle,
                                    Description = Language.TradeStatusFreeFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreePaidTitle,
                                    Description = Language.TradeStatusFreePaidDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeSuccessTitle,
                                    Description = Language.TradeStatusFreeSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // After fulfilment the publisher pays the accepter directly by moving
                            // the trade to "Paid", or cancels.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    // Pay sends "Paid", a status that only the free flow's
                                    // switches handle. A managed trade at Paid would match no
                                    // managed case and leave both lists null.
                                    Caption = Language.TradeStatusFreeActionPay,
                                    TargetTradeStaus = "Paid"
                                },

                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusFreeActionCancel,
                                    TargetTradeStaus = "FaultedPublisher"
                                }
                            };
                            break;

                        case "Paid":
                            // Paid needs exactly one log each for Created, Fullfilled and Paid.
                            // The success step is InProgress until Finished is logged.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeCreatedTitle,
                                    Description = Language.TradeStatusFreeCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFulfilledTitle,
                                    Description = Language.TradeStatusFreeFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreePaidTitle,
                                    Description = Language.TradeStatusFreePaidDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Paid").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeSuccessTitle,
                                    Description = Language.TradeStatusFreeSuccessDesc,
                                    StepStatus = StepStatus.InProgress,
                                }
                            };

                            // After payment, the free publisher and the free accepter are each
                            // offered Finish.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusFreeActionFinish,
                                    TargetTradeStaus = "Finished"
                                }
                            };
                            break;

                        case "Finished":
                            // All four steps are completed, each timed by its own log. Created,
                            // Fullfilled, Paid and Finished must each appear exactly once.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeCreatedTitle,
                                    Description = Language.TradeStatusFreeCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFulfilledTitle,
                                    Description = Language.TradeStatusFreeFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreePaidTitle,
                                    Description = Language.TradeStatusFreePaidDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Paid").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeSuccessTitle,
                                    Description = Language.TradeStatusFreeSuccessDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Finished").LogTime,
                                    StepStatus = StepStatus.Completed,
                                }
                            };

                            // A finished free trade offers no actions.
                            AvailableActions = Array.Empty<AvailableAction>().ToList();
                            break;
                    }
                }
                else if (userIsAccepter)
                {
                    // At each status the free accepter sees the same steps as the free publisher.
                    // Only the actions differ, and every accepter cancellation uses
                    // FaultedAccepter.
                    switch (status)
                    {
                        case "Created":
                            // Same four steps as the publisher sees at Created, needing one
                            // Created log.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeCreatedTitle,
                                    Description = Language.TradeStatusFreeCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFulfilledTitle,
                                    Description = Language.TradeStatusFreeFulfilledDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreePaidTitle,
                                    Description = Language.TradeStatusFreePaidDesc,
                                    StepStatus = StepStatus.NotStarted,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeSuccessTitle,
                                    Description = Language.TradeStatusFreeSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // At Created the free accepter can fulfil, or cancel with
                            // FaultedAccepter. Free cancellations are marked by who cancelled:
                            // FaultedAccepter here, FaultedPublisher in the publisher branch.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    // Fulfilling sends Fullfilled. After a reload the accepter
                                    // reaches the Fullfilled case, which offers only cancel.
                                    Caption = Language.TradeStatusFreeActionFulfill,
                                    TargetTradeStaus = "Fullfilled"
                                },

                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusFreeActionCancel,
                                    TargetTradeStaus = "FaultedAccepter"
                                }
                            };
                            break;

                        case "Fullfilled":
                            // Needs one Created log and one Fullfilled log. Paid is the InProgress
                            // step, waiting on the publisher.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeCreatedTitle,
                                    Description = Language.TradeStatusFreeCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFulfilledTitle,
                                    Description = Language.TradeStatusFreeFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreePaidTitle,
                                    Description = Language.TradeStatusFreePaidDesc,
                                    StepStatus = StepStatus.InProgress,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeSuccessTitle,
                                    Description = Language.TradeStatusFreeSuccessDesc,
                                    StepStatus = StepStatus.NotStarted,
                                }
                            };

                            // After fulfilment the accepter can still cancel but has no payment
                            // action; paying is the publisher's step.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusFreeActionCancel,
                                    TargetTradeStaus = "FaultedAccepter"
                                }
                            };
                            break;

                        case "Paid":
                            // Three completed steps timed by the Created, Fullfilled and Paid
                            // logs, with success InProgress until Finished is logged.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeCreatedTitle,
                                    Description = Language.TradeStatusFreeCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFulfilledTitle,
                                    Description = Language.TradeStatusFreeFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreePaidTitle,
                                    Description = Language.TradeStatusFreePaidDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Paid").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeSuccessTitle,
                                    Description = Language.TradeStatusFreeSuccessDesc,
                                    StepStatus = StepStatus.InProgress,
                                }
                            };

                            // Once paid, the accepter can finish the trade. There is no cancel
                            // here, since payment has already been recorded.
                            AvailableActions = new List<AvailableAction>
                            {
                                new AvailableAction()
                                {
                                    Caption = Language.TradeStatusFreeActionFinish,
                                    TargetTradeStaus = "Finished"
                                }
                            };
                            break;

                        case "Finished":
                            // Every step is completed. Four logs are needed, one for each status
                            // from Created to Finished.
                            TradeProgresses = new List<TradeProgress>
                            {
                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeCreatedTitle,
                                    Description = Language.TradeStatusFreeCreatedDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Created").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeFulfilledTitle,
                                    Description = Language.TradeStatusFreeFulfilledDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Fullfilled").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreePaidTitle,
                                    Description = Language.TradeStatusFreePaidDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Paid").LogTime,
                                    StepStatus = StepStatus.Completed,
                                },

                                new TradeProgress()
                                {
                                    Title = Language.TradeStatusFreeSuccessTitle,
                                    Description = Language.TradeStatusFreeSuccessDesc,
                                    OperateMoment = logs.Single(x => x.TargetTradeStatus == "Finished").LogTime,
                                    StepStatus = StepStatus.Completed,
                                }
                            };

                            // Finished: all four steps complete, no actions.
                            AvailableActions = Array.Empty<AvailableAction>().ToList();
                            break;
                    }
                }
                else
                {
                    // The user is neither the publisher nor the accepter of a free bounty, for
                    // example an employee id, so there are no steps and no actions.
                    TradeProgresses = Array.Empty<TradeProgress>().ToList();
                    // Logs are not read on this path, so a trade with no logs still loads here,
                    // with empty lists.
                    AvailableActions = Array.Empty<AvailableAction>().ToList();
                }
            }
        }
    }
}
