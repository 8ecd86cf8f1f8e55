/*
 * Sends every call to the rewards backend through one private pipeline. Each public operation
 * checks its arguments, either by validating a binding model or by rejecting null required form
 * fields, then passes SendAsync a method, a route, a JSON model or a multipart form from
 * CreateForm, and any query pairs. SendAsync resolves the route against BaseUri, applies custom
 * headers, lets Credentials sign the request and sends it through the inherited HttpClient. It
 * then either throws on a non-2xx status or returns the response, deserialised unless the
 * operation expects no body. BaseUri has no default here and must be set before the first call,
 * because SendAsync reads it without a check.
 */
namespace RewardsApp.Service
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Rest;
    using Models;
    using Newtonsoft.Json;

    /// <summary>
    /// The app's REST client for the rewards backend. Each operation names its HTTP method and
    /// route, relative to <see cref="BaseUri"/>, and leaves the sending to one helper.
    /// </summary>
    public partial class RewardsAPI : ServiceClient<RewardsAPI>, IRewardsAPI
    {
        /// <summary>
        /// Nulls are left out of request bodies, as generated clients do.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc
        };

        /// <summary>
        /// The base URI of the backend; routes are resolved against it.
        /// </summary>
        public Uri BaseUri { get; set; }

        /// <summary>
        /// The credentials that sign every request, such as a bearer token.
        /// </summary>
        public ServiceClientCredentials Credentials { get; private set; }

        /// <summary>
        /// Creates a client that signs its requests with <paramref name="credentials"/>.
        /// </summary>
        public RewardsAPI(ServiceClientCredentials credentials, params DelegatingHandler[] handlers) : base(handlers)
        {
            // A null credentials object is rejected here, so SendAsync can call
            // Credentials.ProcessHttpRequestAsync on every request without checking it.
            Credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
            // This runs only after the property is assigned and hands the credentials this client
            // before any request is made; the handlers were already passed to the base
            // ServiceClient.
            Credentials.InitializeServiceClient(this);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> IsNameUniqueWithHttpMessagesAsync(string name = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The name goes as a query parameter. A null name is dropped from the URL rather than
            // sent empty, so the request then carries no name at all. Success shows only in the
            // status, and a non-2xx status comes back as HttpOperationException.
            return await SendAsync<NoBody>(HttpMethod.Get, "api/account/nameunique", null, customHeaders, cancellationToken, ("name", name)).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<UserTransferModel>> GetUserInfoWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A GET with no query and no body; the UserTransferModel is deserialised from the
            // whole response text with JsonSettings.
            return await SendAsync<UserTransferModel>(HttpMethod.Get, "api/account/info", null, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> DeleteUserWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A DELETE that sends no identifier, so which account it targets depends only on how
            // the credentials sign the request.
            return await SendAsync<NoBody>(HttpMethod.Delete, "api/account/user", null, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> RegisterWithHttpMessagesAsync(RegisterBindingModel body = default(RegisterBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Validate runs before anything is sent, so a model that breaks its own rules throws
            // before the network is touched. A null body skips validation, and SendAsync then
            // sends the request with no content.
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/account/register", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<MyBountiesTransferModel>> GetMyBountiesWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The result is a single MyBountiesTransferModel deserialised from the response; no
            // paging values are sent.
            return await SendAsync<MyBountiesTransferModel>(HttpMethod.Get, "api/account/bounties", null, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> ChangePasswordWithHttpMessagesAsync(ChangePasswordBindingModel body = default(ChangePasswordBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/account/changepassword", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> ChangeUserEmailWithHttpMessagesAsync(ChangeEmailBindingModel body = default(ChangeEmailBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // Same shape as the other account changes: validate the model, then POST it as JSON
            // with null members left out.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/account/changeemail", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> ChangeUserNameWithHttpMessagesAsync(ChangeUserNameBindingModel body = default(ChangeUserNameBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/account/changename", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> ResetPasswordWithHttpMessagesAsync(ResetPasswordBindingModel body = default(ResetPasswordBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/account/resetpassword", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> ScanUserLockoutWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A POST with neither body nor query; SendAsync adds no content when body is null.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/account/scanlockout", null, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> AuditBountyWithHttpMessagesAsync(BountyAuditBindingModel body = default(BountyAuditBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // The audit decision travels in the JSON body; the response body is left unread.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/bounty/audit", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<SearchTransferModel>> FetchAuditBountiesWithHttpMessagesAsync(int? page = default(int?), int? size = default(int?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Both paging values are optional: with page 2 and size null the URL ends in
            // api/bounty/unaudited?page=2, because SendAsync drops null query values.
            return await SendAsync<SearchTransferModel>(HttpMethod.Get, "api/bounty/unaudited", null, customHeaders, cancellationToken, ("page", page), ("size", size)).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<AuthTransferModel>> AuthenticateWithHttpMessagesAsync(AuthBindingModel body = default(AuthBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // The token pair is parsed from the response; a response text that is not valid JSON
            // for AuthTransferModel makes SendAsync throw SerializationException.
            return await SendAsync<AuthTransferModel>(HttpMethod.Post, "api/account/authenticate", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> LogoutUserWithHttpMessagesAsync(string refreshToken = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The refresh token goes in the query string, escaped by SendAsync, and the POST
            // carries no body.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/account/logout", null, customHeaders, cancellationToken, ("refreshToken", refreshToken)).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<AuthTransferModel>> RefreshTokenWithHttpMessagesAsync(RefreshTokenBindingModel body = default(RefreshTokenBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // Returns a fresh AuthTransferModel in the same shape as Authenticate, so callers can
            // handle both results the same way.
            return await SendAsync<AuthTransferModel>(HttpMethod.Post, "api/account/refreshtoken", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<BountyAggregateTransferModel>> GetBountyAggregateWithHttpMessagesAsync(string bountyId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The bounty id is escaped with Uri.EscapeDataString, so an id that contains reserved
            // characters still reaches the server as one value.
            return await SendAsync<BountyAggregateTransferModel>(HttpMethod.Get, "api/bounty/aggregate", null, customHeaders, cancellationToken, ("bountyId", bountyId)).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<IList<BountyImageTransferModel>>> GetBountyImagesWithHttpMessagesAsync(string bountyId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The response is read as a JSON array into an IList of image models.
            return await SendAsync<IList<BountyImageTransferModel>>(HttpMethod.Get, "api/bounty/images", null, customHeaders, cancellationToken, ("bountyId", bountyId)).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> PublishBountyWithHttpMessagesAsync(string title, string description, string category, IList<string> timeRange, double? amount = default(double?), IList<string> location = default(IList<string>), bool? managed = default(bool?), bool? targetMany = default(bool?), IList<string> images = default(IList<string>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The four required fields are checked in this order before any form is built, so the
            // first null one is named in the ValidationException and nothing is sent.
            if (title == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "title");
            }
            if (description == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "description");
            }
            if (category == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "category");
            }
            if (timeRange == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "timeRange");
            }
            // Optional fields that are null produce no part. Values are formatted with the
            // invariant culture, so an amount of 12.5 is sent as "12.5" and a managed of true as
            // "True", and a timeRange of two strings becomes two parts both named "TimeRange".
            var form = CreateForm(
                    images,
                    ("Title", title),
                    ("Amount", amount),
                    ("Description", description),
                    ("Category", category),
                    ("TimeRange", timeRange),
                    ("Location", location),
                    ("Managed", managed),
                    ("TargetMany", targetMany));
            // The multipart form is passed as HttpContent and sent as it is with PUT; because it
            // is not serialised to text, an error for this call carries no request body text.
            return await SendAsync<NoBody>(HttpMethod.Put, "api/bounty", form, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> AcceptBountyWithHttpMessagesAsync(BountyAcceptionBindingModel body = default(BountyAcceptionBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // Accepting, cancelling and rejecting an acception all share this shape: a validated
            // model POSTed as JSON with no typed result.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/bounty/accept", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> CancelAcceptionWithHttpMessagesAsync(CancelAcceptionBindingModel body = default(CancelAcceptionBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/bounty/cancelacception", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> RejectAcceptionWithHttpMessagesAsync(RejectAcceptionBindingModel body = default(RejectAcceptionBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // Rejection is the publisher's side of the same acception record that CancelAcception
            // ends from the taker's side.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/bounty/rejectacception", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<IList<CommentTransferModel>>> GetCommentsWithHttpMessagesAsync(string bountyId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The comments come back as a JSON array deserialised into an IList; the bounty id is
            // sent in the query string.
            return await SendAsync<IList<CommentTransferModel>>(HttpMethod.Get, "api/bounty/comments", null, customHeaders, cancellationToken, ("bountyId", bountyId)).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> PostCommentWithHttpMessagesAsync(BountyPostCommentBindingModel body = default(BountyPostCommentBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/bounty/comment", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> ScanBountyStatusWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Like ScanUserLockout, a POST with no body whose outcome is read only from its
            // status.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/bounty/scanstatus", null, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> SendResetPasswordCodeWithHttpMessagesAsync(ResetPasswordTokenBindingModel body = default(ResetPasswordTokenBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/account/resetpasswordcode", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> SendRegistrationCodeWithHttpMessagesAsync(RegisterCodeBindingModel body = default(RegisterCodeBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // Registration, password-reset and email-change codes are each requested by their own
            // route, and each model is validated first.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/account/registrationcode", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> SendChangeEmailCodeWithHttpMessagesAsync(ChangeEmailCodeBindingModel body = default(ChangeEmailCodeBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/account/changeemailcode", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<FeedbackTransferModel>> PostFeedbackWithHttpMessagesAsync(FeedbackCreateBindingModel body = default(FeedbackCreateBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // Unlike most POSTs here, this one has a typed result: the created
            // FeedbackTransferModel.
            return await SendAsync<FeedbackTransferModel>(HttpMethod.Post, "api/feedback/create", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<FeedbackListTransferModel>> GetFeedbacksWithHttpMessagesAsync(int? page = default(int?), int? pageSize = default(int?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The paging parameter here is named pageSize, not size as in FetchAuditBounties; each
            // query name must match what its route binds.
            return await SendAsync<FeedbackListTransferModel>(HttpMethod.Get, "api/feedback/list", null, customHeaders, cancellationToken, ("page", page), ("pageSize", pageSize)).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> RateFeedbackWithHttpMessagesAsync(RateFeedbackBindingModel body = default(RateFeedbackBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/feedback/rate", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> ReplyFeedbackWithHttpMessagesAsync(ReplyFeedbackBindingModel body = default(ReplyFeedbackBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/feedback/reply", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<IList<DistributionTransferModel>>> GetBountyDistributionInfoWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Overview reads are plain GETs with no query; the distribution comes back as a JSON
            // array.
            return await SendAsync<IList<DistributionTransferModel>>(HttpMethod.Get, "api/overview/distribution", null, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<OverviewTransferModel>> GetOverviewDataWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await SendAsync<OverviewTransferModel>(HttpMethod.Get, "api/overview/data", null, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<IList<NotificationTransferModel>>> GetNotificationsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Notifications come back as a JSON array with no paging values, so the whole list
            // arrives at once.
            return await SendAsync<IList<NotificationTransferModel>>(HttpMethod.Get, "api/notification/list", null, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> MarkAsReadWithHttpMessagesAsync(MarkAsReadBindingModel body = default(MarkAsReadBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // Marking as read and deleting both POST a validated model and read only the status.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/notification/read", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> DeleteNotificationsWithHttpMessagesAsync(DeleteNotificationsBindingModel body = default(DeleteNotificationsBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/notification/delete", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> AssignOrderEmployeeWithHttpMessagesAsync(OrderAssignBindingModel body = default(OrderAssignBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/order/assign", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<OrdersTransferModel>> GetOrdersWithHttpMessagesAsync(GetOrdersBindingModel body = default(GetOrdersBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The filters go as a JSON POST body rather than a query string, and a null body sends
            // the request with no content.
            return await SendAsync<OrdersTransferModel>(HttpMethod.Post, "api/order/list", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> AuditRealNameAuthWithHttpMessagesAsync(RealNameAuthAuditBindingModel body = default(RealNameAuthAuditBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/realnameauth/audit", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<IList<RealNameAuthTransferModel>>> GetUnauditedRecordsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The pending records come back as a JSON array with no paging values.
            return await SendAsync<IList<RealNameAuthTransferModel>>(HttpMethod.Get, "api/realnameauth/unaudited", null, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> ApplyRealNameAuthWithHttpMessagesAsync(string realName, string sSN, IList<string> images, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // All three arguments are required. An empty images list still passes this check and
            // gives a form with no file parts.
            if (realName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "realName");
            }
            if (sSN == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "sSN");
            }
            if (images == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "images");
            }
            // Each base64 image becomes a file part. A string that is not valid base64 makes
            // Convert.FromBase64String throw FormatException while the form is built, before any
            // request exists.
            var form = CreateForm(images, ("RealName", realName), ("SSN", sSN));
            // Sent with PUT as multipart, the same way PublishBounty is sent.
            return await SendAsync<NoBody>(HttpMethod.Put, "api/realnameauth", form, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<ReportsTransferModel>> GetReportsWithHttpMessagesAsync(GetReportsBindingModel body = default(GetReportsBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Like GetOrders, the filters travel as a JSON POST body.
            return await SendAsync<ReportsTransferModel>(HttpMethod.Post, "api/report/list", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> ReportBountyWithHttpMessagesAsync(ReportBindingModel body = default(ReportBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // A report is created from a validated model; handling it afterwards goes through the
            // assign, accept and reject routes that follow.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/report/create", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> AssignReportEmployeeWithHttpMessagesAsync(ReportAssignBindingModel body = default(ReportAssignBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/report/assign", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> AcceptReportWithHttpMessagesAsync(ReportAcceptBindingModel body = default(ReportAcceptBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/report/accept", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> RejectReportWithHttpMessagesAsync(ReportRejectBindingModel body = default(ReportRejectBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/report/reject", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<SearchTransferModel>> SearchWithHttpMessagesAsync(BountySearchBindingModel body = default(BountySearchBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Search results share SearchTransferModel with FetchAuditBounties, so both are
            // deserialised into the same shape.
            return await SendAsync<SearchTransferModel>(HttpMethod.Post, "api/search/bounties", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<IList<TradeChatTransferModel>>> GetTradeChatsWithHttpMessagesAsync(string tradeId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The trade id goes in the query string, and the chat list comes back as a JSON array.
            return await SendAsync<IList<TradeChatTransferModel>>(HttpMethod.Get, "api/trade/chats", null, customHeaders, cancellationToken, ("tradeId", tradeId)).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> PostChatWithHttpMessagesAsync(TradeChatBindingModel body = default(TradeChatBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            return await SendAsync<NoBody>(HttpMethod.Post, "api/trade/chat", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> ChangeTradeStatusWithHttpMessagesAsync(TradeStatusChangeBindingModel body = default(TradeStatusChangeBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // A status change is POSTed as a validated model and only its HTTP status is read.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/trade/status", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse<TradeAggregateTransferModel>> GetTradeAggregateWithHttpMessagesAsync(string tradeId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // One GET returns the whole trade aggregate for the given id.
            return await SendAsync<TradeAggregateTransferModel>(HttpMethod.Get, "api/trade/aggregate", null, customHeaders, cancellationToken, ("tradeId", tradeId)).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<HttpOperationResponse> CreateTradeWithHttpMessagesAsync(TradeCreateBindingModel body = default(TradeCreateBindingModel), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            body?.Validate();
            // A trade is created from a validated JSON model, and the response body is left
            // unread.
            return await SendAsync<NoBody>(HttpMethod.Post, "api/trade/create", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Marks an operation whose response content is left unread for the caller.
        /// </summary>
        private sealed class NoBody
        {
        }

        /// <summary>
        /// Sends one request to <paramref name="route"/> with the non-null <paramref name="query"/>
        /// values. A <paramref name="body"/> that is <see cref="HttpContent"/> is sent as it is,
        /// any other non-null body as JSON. A status outside 2xx throws
        /// <see cref="HttpOperationException"/>; otherwise the JSON response is deserialised into
        /// <typeparamref name="T"/>, unless <typeparamref name="T"/> is <see cref="NoBody"/>, in
        /// which case the content stays unread and undisposed for the caller.
        /// </summary>
        private async Task<HttpOperationResponse<T>> SendAsync<T>(HttpMethod method, string route, object body, Dictionary<string, List<string>> customHeaders, CancellationToken cancellationToken, params (string Name, object Value)[] query)
        {
            // The trailing slash matters: with a base path of /v1 and no slash, resolving
            // "api/bounty" would replace v1 and give /api/bounty, while the added slash gives
            // /v1/api/bounty. Routes here have no leading slash, which would also drop the base
            // path.
            var baseUrl = BaseUri.AbsoluteUri;
            var url = new Uri(new Uri(baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/"), route).ToString();
            // Null values are skipped, the rest are formatted with the invariant culture and
            // escaped; names are used as given. With page 2 and size null this yields the single
            // part "page=2".
            var queryParts = query
                    .Where(q => q.Value != null)
                    .Select(q => q.Name + "=" + Uri.EscapeDataString(Convert.ToString(q.Value, CultureInfo.InvariantCulture)))
                    .ToList();
            if (queryParts.Count > 0)
            {
                url += "?" + string.Join("&", queryParts);
            }

            var request = new HttpRequestMessage(method, url);
            // A custom header replaces any header of the same name; without the Remove,
            // TryAddWithoutValidation would add its values next to the old ones.
            if (customHeaders != null)
            {
                foreach (var header in customHeaders)
                {
                    if (request.Headers.Contains(header.Key))
                    {
                        request.Headers.Remove(header.Key);
                    }
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            // The serialised text is kept only for JSON bodies, so an HttpOperationException can
            // show what was sent; for a multipart body it stays null.
            string requestContent = null;
            if (body is HttpContent content)
            {
                // Forms from CreateForm arrive here and are attached unchanged.
                request.Content = content;
            }
            else if (body != null)
            {
                // JsonSettings leaves nulls out and writes dates as ISO strings in UTC.
                requestContent = JsonConvert.SerializeObject(body, JsonSettings);
                request.Content = new StringContent(requestContent, Encoding.UTF8);
                // StringContent starts as text/plain, so the content type is replaced with JSON.
                request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json; charset=utf-8");
            }

            // Checked before signing so that a request cancelled early is never signed or sent.
            cancellationToken.ThrowIfCancellationRequested();
            // The credentials see the request only after its headers and content are in place.
            await Credentials.ProcessHttpRequestAsync(request, cancellationToken).ConfigureAwait(false);
            var response = await HttpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // Checked again so that a cancellation requested while the request was in flight is
            // raised even when a response did arrive.
            cancellationToken.ThrowIfCancellationRequested();

            if (!response.IsSuccessStatusCode)
            {
                // As in generated clients: the wrappers keep the body text, Body stays unset.
                var errorContent = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // The message carries only the status code; the server's explanation is in
                // ex.Response.Content, which holds the text read just above.
                var ex = new HttpOperationException($"Operation returned an invalid status code '{response.StatusCode}'")
                {
                    Request = new HttpRequestMessageWrapper(request, requestContent),
                    Response = new HttpResponseMessageWrapper(response, errorContent)
                };
                // Both messages are disposed before the throw, so the caller gets only the
                // wrappers, not live messages.
                request.Dispose();
                response.Dispose();
                throw ex;
            }

            // On success the request and response are not disposed here; they go into the returned
            // result, which the caller owns and disposes.
            var result = new HttpOperationResponse<T> { Request = request, Response = response };
            if (typeof(T) != typeof(NoBody))
            {
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                try
                {
                    // Reading uses the same JsonSettings, so DateTime values in the response are
                    // converted to UTC as they are read.
                    result.Body = JsonConvert.DeserializeObject<T>(responseContent, JsonSettings);
                }
                catch (JsonException ex)
                {
                    // The raw response text travels in the SerializationException, so the caller
                    // can see what failed to parse after the messages are disposed.
                    request.Dispose();
                    response.Dispose();
                    throw new SerializationException("Unable to deserialize the response.", responseContent, ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a multipart form with the part names the backend binds: null values are left
        /// out, each item of a list becomes its own part, and each base64 image becomes a file
        /// part named "Images".
        /// </summary>
        private static MultipartFormDataContent CreateForm(IList<string> images, params (string Name, object Value)[] fields)
        {
            var form = new MultipartFormDataContent();
            foreach (var field in fields)
            {
                // A list such as IList<string> counts as IEnumerable<object> and is split into one
                // part per item. A string does not count, so it stays one part, and a null value
                // gives no parts.
                var values = field.Value as IEnumerable<object> ?? (field.Value == null ? new object[0] : new[] { field.Value });
                foreach (var value in values)
                {
                    // Invariant formatting keeps numbers and bools the same on every device
                    // locale, for example 12.5 and "True".
                    form.Add(new StringContent(Convert.ToString(value, CultureInfo.InvariantCulture)), field.Name);
                }
            }
            // A null images list adds no file parts.
            foreach (var image in images ?? Enumerable.Empty<string>())
            {
                var file = new ByteArrayContent(Convert.FromBase64String(image));
                // Every image part has the same name and file name, so the server receives them as
                // a repeated "Images" field in list order.
                file.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                {
                    Name = "Images",
                    FileName = "imageFile"
                };
                form.Add(file);
            }
            // The form is returned undisposed; SendAsync attaches it to the request, and it goes
            // with that request from there.
            return form;
        }
    }
}
