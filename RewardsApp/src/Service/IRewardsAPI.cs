namespace RewardsApp.Service
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Rest;
    using Models;

    /// <summary>
    /// Operations of the rewards backend REST API. Every operation throws
    /// <see cref="HttpOperationException"/> for a status code outside 2xx.
    /// </summary>
    public interface IRewardsAPI : IDisposable
    {
        /// <summary>
        /// The base URI of the backend; routes are resolved against it.
        /// </summary>
        Uri BaseUri { get; set; }

        /// <summary>
        /// Checks that a user name is not taken yet.
        /// </summary>
        Task<HttpOperationResponse> IsNameUniqueWithHttpMessagesAsync(string name = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the signed-in user's profile.
        /// </summary>
        Task<HttpOperationResponse<UserTransferModel>> GetUserInfoWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Deletes the signed-in user's own account.
        /// </summary>
        Task<HttpOperationResponse> DeleteUserWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Registers a new user with the emailed code and its token.
        /// </summary>
        Task<HttpOperationResponse> RegisterWithHttpMessagesAsync(RegisterBindingModel body = default(RegisterBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the bounties the signed-in user published and accepted.
        /// </summary>
        Task<HttpOperationResponse<MyBountiesTransferModel>> GetMyBountiesWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Changes the signed-in user's password.
        /// </summary>
        Task<HttpOperationResponse> ChangePasswordWithHttpMessagesAsync(ChangePasswordBindingModel body = default(ChangePasswordBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Changes the signed-in user's email with the emailed code and its token.
        /// </summary>
        Task<HttpOperationResponse> ChangeUserEmailWithHttpMessagesAsync(ChangeEmailBindingModel body = default(ChangeEmailBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Changes the signed-in user's name.
        /// </summary>
        Task<HttpOperationResponse> ChangeUserNameWithHttpMessagesAsync(ChangeUserNameBindingModel body = default(ChangeUserNameBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Resets a forgotten password with the emailed code and its token.
        /// </summary>
        Task<HttpOperationResponse> ResetPasswordWithHttpMessagesAsync(ResetPasswordBindingModel body = default(ResetPasswordBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Has the server scan and update user lockout states.
        /// </summary>
        Task<HttpOperationResponse> ScanUserLockoutWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Approves or rejects a bounty waiting for audit.
        /// </summary>
        Task<HttpOperationResponse> AuditBountyWithHttpMessagesAsync(BountyAuditBindingModel body = default(BountyAuditBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets one page of the bounties waiting for audit.
        /// </summary>
        Task<HttpOperationResponse<SearchTransferModel>> FetchAuditBountiesWithHttpMessagesAsync(int? page = default(int?), int? size = default(int?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Signs in and returns the access and refresh tokens.
        /// </summary>
        Task<HttpOperationResponse<AuthTransferModel>> AuthenticateWithHttpMessagesAsync(AuthBindingModel body = default(AuthBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Signs out by revoking the given refresh token.
        /// </summary>
        Task<HttpOperationResponse> LogoutUserWithHttpMessagesAsync(string refreshToken = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Exchanges a refresh token for new tokens.
        /// </summary>
        Task<HttpOperationResponse<AuthTransferModel>> RefreshTokenWithHttpMessagesAsync(RefreshTokenBindingModel body = default(RefreshTokenBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets a bounty with its publisher and accepters.
        /// </summary>
        Task<HttpOperationResponse<BountyAggregateTransferModel>> GetBountyAggregateWithHttpMessagesAsync(string bountyId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the images of a bounty.
        /// </summary>
        Task<HttpOperationResponse<IList<BountyImageTransferModel>>> GetBountyImagesWithHttpMessagesAsync(string bountyId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Publishes a bounty as multipart form data.
        /// </summary>
        Task<HttpOperationResponse> PublishBountyWithHttpMessagesAsync(string title, string description, string category, IList<string> timeRange, double? amount = default(double?), IList<string> location = default(IList<string>), bool? managed = default(bool?), bool? targetMany = default(bool?), IList<string> images = default(IList<string>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Bids for a bounty.
        /// </summary>
        Task<HttpOperationResponse> AcceptBountyWithHttpMessagesAsync(BountyAcceptionBindingModel body = default(BountyAcceptionBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Withdraws the signed-in user's bid for a bounty.
        /// </summary>
        Task<HttpOperationResponse> CancelAcceptionWithHttpMessagesAsync(CancelAcceptionBindingModel body = default(CancelAcceptionBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Rejects a bid on the signed-in user's bounty.
        /// </summary>
        Task<HttpOperationResponse> RejectAcceptionWithHttpMessagesAsync(RejectAcceptionBindingModel body = default(RejectAcceptionBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the comments of a bounty.
        /// </summary>
        Task<HttpOperationResponse<IList<CommentTransferModel>>> GetCommentsWithHttpMessagesAsync(string bountyId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Posts a comment on a bounty.
        /// </summary>
        Task<HttpOperationResponse> PostCommentWithHttpMessagesAsync(BountyPostCommentBindingModel body = default(BountyPostCommentBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Has the server scan and update bounty states.
        /// </summary>
        Task<HttpOperationResponse> ScanBountyStatusWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Sends a password reset code; the response body is the raw token.
        /// </summary>
        Task<HttpOperationResponse> SendResetPasswordCodeWithHttpMessagesAsync(ResetPasswordTokenBindingModel body = default(ResetPasswordTokenBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Sends a registration code; the response body is the raw token.
        /// </summary>
        Task<HttpOperationResponse> SendRegistrationCodeWithHttpMessagesAsync(RegisterCodeBindingModel body = default(RegisterCodeBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Sends a change-email code; the response body is the raw token.
        /// </summary>
        Task<HttpOperationResponse> SendChangeEmailCodeWithHttpMessagesAsync(ChangeEmailCodeBindingModel body = default(ChangeEmailCodeBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Submits a feedback entry.
        /// </summary>
        Task<HttpOperationResponse<FeedbackTransferModel>> PostFeedbackWithHttpMessagesAsync(FeedbackCreateBindingModel body = default(FeedbackCreateBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets one page of feedback entries.
        /// </summary>
        Task<HttpOperationResponse<FeedbackListTransferModel>> GetFeedbacksWithHttpMessagesAsync(int? page = default(int?), int? pageSize = default(int?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Adds a rating to a feedback entry.
        /// </summary>
        Task<HttpOperationResponse> RateFeedbackWithHttpMessagesAsync(RateFeedbackBindingModel body = default(RateFeedbackBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Adds a reply to a feedback entry.
        /// </summary>
        Task<HttpOperationResponse> ReplyFeedbackWithHttpMessagesAsync(ReplyFeedbackBindingModel body = default(ReplyFeedbackBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets how bounties are distributed.
        /// </summary>
        Task<HttpOperationResponse<IList<DistributionTransferModel>>> GetBountyDistributionInfoWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the data for the home page.
        /// </summary>
        Task<HttpOperationResponse<OverviewTransferModel>> GetOverviewDataWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the signed-in user's notifications.
        /// </summary>
        Task<HttpOperationResponse<IList<NotificationTransferModel>>> GetNotificationsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Marks notifications as read.
        /// </summary>
        Task<HttpOperationResponse> MarkAsReadWithHttpMessagesAsync(MarkAsReadBindingModel body = default(MarkAsReadBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Deletes notifications.
        /// </summary>
        Task<HttpOperationResponse> DeleteNotificationsWithHttpMessagesAsync(DeleteNotificationsBindingModel body = default(DeleteNotificationsBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Assigns an employee to an order.
        /// </summary>
        Task<HttpOperationResponse> AssignOrderEmployeeWithHttpMessagesAsync(OrderAssignBindingModel body = default(OrderAssignBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets one page of orders matching a filter.
        /// </summary>
        Task<HttpOperationResponse<OrdersTransferModel>> GetOrdersWithHttpMessagesAsync(GetOrdersBindingModel body = default(GetOrdersBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Approves or rejects a real-name verification request.
        /// </summary>
        Task<HttpOperationResponse> AuditRealNameAuthWithHttpMessagesAsync(RealNameAuthAuditBindingModel body = default(RealNameAuthAuditBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the real-name verification requests waiting for audit.
        /// </summary>
        Task<HttpOperationResponse<IList<RealNameAuthTransferModel>>> GetUnauditedRecordsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Applies for real-name verification as multipart form data.
        /// </summary>
        Task<HttpOperationResponse> ApplyRealNameAuthWithHttpMessagesAsync(string realName, string sSN, IList<string> images, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets one page of reports matching a filter.
        /// </summary>
        Task<HttpOperationResponse<ReportsTransferModel>> GetReportsWithHttpMessagesAsync(GetReportsBindingModel body = default(GetReportsBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Reports a bounty.
        /// </summary>
        Task<HttpOperationResponse> ReportBountyWithHttpMessagesAsync(ReportBindingModel body = default(ReportBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Assigns an employee to a report.
        /// </summary>
        Task<HttpOperationResponse> AssignReportEmployeeWithHttpMessagesAsync(ReportAssignBindingModel body = default(ReportAssignBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Accepts a report as verified.
        /// </summary>
        Task<HttpOperationResponse> AcceptReportWithHttpMessagesAsync(ReportAcceptBindingModel body = default(ReportAcceptBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Rejects a report.
        /// </summary>
        Task<HttpOperationResponse> RejectReportWithHttpMessagesAsync(ReportRejectBindingModel body = default(ReportRejectBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Searches bounties.
        /// </summary>
        Task<HttpOperationResponse<SearchTransferModel>> SearchWithHttpMessagesAsync(BountySearchBindingModel body = default(BountySearchBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets the chat messages of a trade.
        /// </summary>
        Task<HttpOperationResponse<IList<TradeChatTransferModel>>> GetTradeChatsWithHttpMessagesAsync(string tradeId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Posts a chat message in a trade.
        /// </summary>
        Task<HttpOperationResponse> PostChatWithHttpMessagesAsync(TradeChatBindingModel body = default(TradeChatBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Changes the status of a trade.
        /// </summary>
        Task<HttpOperationResponse> ChangeTradeStatusWithHttpMessagesAsync(TradeStatusChangeBindingModel body = default(TradeStatusChangeBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Gets a trade with its bounty, parties, employee and log.
        /// </summary>
        Task<HttpOperationResponse<TradeAggregateTransferModel>> GetTradeAggregateWithHttpMessagesAsync(string tradeId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Creates a trade between a bounty and one of its bidders.
        /// </summary>
        Task<HttpOperationResponse> CreateTradeWithHttpMessagesAsync(TradeCreateBindingModel body = default(TradeCreateBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));
    }
}
