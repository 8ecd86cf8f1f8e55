namespace RewardsApp.Service
{
    using Microsoft.Rest;
    using Models;

    /// <summary>
    /// Extension methods for RewardsAPI.
    /// </summary>
    public static class RewardsAPIExtensions
    {
            /// <summary>
            /// 判断用户名是否唯一
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void IsNameUnique(this IRewardsAPI operations, string name = default(string))
            {
                // Blocks the calling thread until the request finishes. GetResult rethrows the
                // original exception rather than wrapping it in an AggregateException, so callers
                // catch the same types as with the async form. On a Xamarin.Forms UI thread this
                // freezes the screen for the whole round trip, so prefer the async form there.
                operations.IsNameUniqueAsync(name).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 判断用户名是否唯一
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task IsNameUniqueAsync(this IRewardsAPI operations, string name = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.IsNameUniqueWithHttpMessagesAsync(name, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 获取当前用户信息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.UserTransferModel GetUserInfo(this IRewardsAPI operations)
            {
                // Returns the same model instance as the async form. Nothing from the HTTP
                // response outlives the call.
                return operations.GetUserInfoAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取当前用户信息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.UserTransferModel> GetUserInfoAsync(this IRewardsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // The null argument means no custom headers. ConfigureAwait(false) lets the
                // continuation run without the caller's synchronization context, which the
                // blocking wrappers rely on to avoid waiting on a UI thread that the continuation
                // needs.
                using (var _result = await operations.GetUserInfoWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    // Body is read before the using block disposes the response. The returned
                    // model is already deserialized, so it stays usable after the HTTP messages
                    // are released.
                    return _result.Body;
                }
            }

            /// <summary>
            /// 自己注销
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void DeleteUser(this IRewardsAPI operations)
            {
                // Blocking form of account self-deletion. A failure surfaces as the exception
                // thrown by the underlying call, not as a return value.
                operations.DeleteUserAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 自己注销
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task DeleteUserAsync(this IRewardsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.DeleteUserWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 用户注册
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void Register(this IRewardsAPI operations, RewardsApp.Service.Models.RegisterBindingModel body = default(RewardsApp.Service.Models.RegisterBindingModel))
            {
                // A null body is passed through unchanged. Any rejection of a missing model comes
                // from the underlying call, not from this wrapper.
                operations.RegisterAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 用户注册
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task RegisterAsync(this IRewardsAPI operations, RewardsApp.Service.Models.RegisterBindingModel body = default(RewardsApp.Service.Models.RegisterBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.RegisterWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 获取我的赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.MyBountiesTransferModel GetMyBounties(this IRewardsAPI operations)
            {
                // Blocking form. The result is whatever the service returned, so it may be null if
                // the body was empty.
                return operations.GetMyBountiesAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取我的赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.MyBountiesTransferModel> GetMyBountiesAsync(this IRewardsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // The response is disposed as soon as Body has been taken. Callers never see
                // status codes or headers through this method.
                using (var _result = await operations.GetMyBountiesWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    // Only the deserialized payload is kept. Code that needs the raw response must
                    // call the WithHttpMessages form directly.
                    return _result.Body;
                }
            }

            /// <summary>
            /// 修改密码
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void ChangePassword(this IRewardsAPI operations, RewardsApp.Service.Models.ChangePasswordBindingModel body = default(RewardsApp.Service.Models.ChangePasswordBindingModel))
            {
                // Blocking form. No result is returned, so success is known only by the absence of
                // an exception.
                operations.ChangePasswordAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 修改密码
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task ChangePasswordAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ChangePasswordBindingModel body = default(RewardsApp.Service.Models.ChangePasswordBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.ChangePasswordWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 修改用户绑定邮箱
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void ChangeUserEmail(this IRewardsAPI operations, RewardsApp.Service.Models.ChangeEmailBindingModel body = default(RewardsApp.Service.Models.ChangeEmailBindingModel))
            {
                // Blocking form of the email change. The request body goes through without any
                // check here.
                operations.ChangeUserEmailAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 修改用户绑定邮箱
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task ChangeUserEmailAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ChangeEmailBindingModel body = default(RewardsApp.Service.Models.ChangeEmailBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.ChangeUserEmailWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 修改用户名
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void ChangeUserName(this IRewardsAPI operations, RewardsApp.Service.Models.ChangeUserNameBindingModel body = default(RewardsApp.Service.Models.ChangeUserNameBindingModel))
            {
                // Blocking form of the user-name change.
                operations.ChangeUserNameAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 修改用户名
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task ChangeUserNameAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ChangeUserNameBindingModel body = default(RewardsApp.Service.Models.ChangeUserNameBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.ChangeUserNameWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 重置密码
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void ResetPassword(this IRewardsAPI operations, RewardsApp.Service.Models.ResetPasswordBindingModel body = default(RewardsApp.Service.Models.ResetPasswordBindingModel))
            {
                // Blocking form of the password reset.
                operations.ResetPasswordAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 重置密码
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task ResetPasswordAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ResetPasswordBindingModel body = default(RewardsApp.Service.Models.ResetPasswordBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.ResetPasswordWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 扫描用户锁定状态
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void ScanUserLockout(this IRewardsAPI operations)
            {
                // Takes no input. Any effect happens on the service side, and the response is
                // discarded.
                operations.ScanUserLockoutAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 扫描用户锁定状态
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task ScanUserLockoutAsync(this IRewardsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.ScanUserLockoutWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 审核赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void AuditBounty(this IRewardsAPI operations, RewardsApp.Service.Models.BountyAuditBindingModel body = default(RewardsApp.Service.Models.BountyAuditBindingModel))
            {
                // Blocking form of the bounty audit.
                operations.AuditBountyAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 审核赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task AuditBountyAsync(this IRewardsAPI operations, RewardsApp.Service.Models.BountyAuditBindingModel body = default(RewardsApp.Service.Models.BountyAuditBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.AuditBountyWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 获取待审核赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.SearchTransferModel FetchAuditBounties(this IRewardsAPI operations, int? page = default(int?), int? size = default(int?))
            {
                // Both page and size may be null. In that case the underlying call decides which
                // paging values, if any, to send.
                return operations.FetchAuditBountiesAsync(page, size).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取待审核赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.SearchTransferModel> FetchAuditBountiesAsync(this IRewardsAPI operations, int? page = default(int?), int? size = default(int?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // Page and size are passed in the same order they were received. Swapping them
                // here would silently change the paging.
                using (var _result = await operations.FetchAuditBountiesWithHttpMessagesAsync(page, size, null, cancellationToken).ConfigureAwait(false))
                {
                    // The result is released along with the response wrapper once Body has been
                    // read.
                    return _result.Body;
                }
            }

            /// <summary>
            /// 第三方登录(微信/Apple ID)
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.AuthTransferModel Authenticate(this IRewardsAPI operations, RewardsApp.Service.Models.AuthBindingModel body = default(RewardsApp.Service.Models.AuthBindingModel))
            {
                // Blocking form of third-party sign-in. The returned model is the only place the
                // caller gets the result of the sign-in.
                return operations.AuthenticateAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 第三方登录(微信/Apple ID)
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.AuthTransferModel> AuthenticateAsync(this IRewardsAPI operations, RewardsApp.Service.Models.AuthBindingModel body = default(RewardsApp.Service.Models.AuthBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // The sign-in result has to be taken from Body before disposal. It is not stored
                // anywhere else by this method.
                using (var _result = await operations.AuthenticateWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 注销登录
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void LogoutUser(this IRewardsAPI operations, string refreshToken = default(string))
            {
                // A null refresh token is passed as is. How it is sent is up to the underlying
                // call.
                operations.LogoutUserAsync(refreshToken).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 注销登录
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task LogoutUserAsync(this IRewardsAPI operations, string refreshToken = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.LogoutUserWithHttpMessagesAsync(refreshToken, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 刷新Token
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.AuthTransferModel RefreshToken(this IRewardsAPI operations, RewardsApp.Service.Models.RefreshTokenBindingModel body = default(RewardsApp.Service.Models.RefreshTokenBindingModel))
            {
                // Blocking form of the token refresh. Calling it from a UI thread stalls the UI
                // until the service answers.
                return operations.RefreshTokenAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 刷新Token
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.AuthTransferModel> RefreshTokenAsync(this IRewardsAPI operations, RewardsApp.Service.Models.RefreshTokenBindingModel body = default(RewardsApp.Service.Models.RefreshTokenBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // The new auth model is returned to the caller. Replacing any stored credentials
                // is left to the caller.
                using (var _result = await operations.RefreshTokenWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 获取赏金信息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.BountyAggregateTransferModel GetBountyAggregate(this IRewardsAPI operations, string bountyId = default(string))
            {
                // A null bountyId is not rejected here.
                return operations.GetBountyAggregateAsync(bountyId).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取赏金信息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.BountyAggregateTransferModel> GetBountyAggregateAsync(this IRewardsAPI operations, string bountyId = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetBountyAggregateWithHttpMessagesAsync(bountyId, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 获取赏金图片列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static System.Collections.Generic.IList<RewardsApp.Service.Models.BountyImageTransferModel> GetBountyImages(this IRewardsAPI operations, string bountyId = default(string))
            {
                // The list comes straight from the deserialized body and may be null or empty.
                return operations.GetBountyImagesAsync(bountyId).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取赏金图片列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.Collections.Generic.IList<RewardsApp.Service.Models.BountyImageTransferModel>> GetBountyImagesAsync(this IRewardsAPI operations, string bountyId = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetBountyImagesWithHttpMessagesAsync(bountyId, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 发布赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void PublishBounty(this IRewardsAPI operations, string title, string description, string category, System.Collections.Generic.IList<string> timeRange, double? amount = default(double?), System.Collections.Generic.IList<string> location = default(System.Collections.Generic.IList<string>), bool? managed = default(bool?), bool? targetMany = default(bool?), System.Collections.Generic.IList<string> images = default(System.Collections.Generic.IList<string>))
            {
                // title, description, category and timeRange have no defaults, so callers must
                // always supply them. They may still pass null. The remaining parameters are
                // optional and are forwarded in the same order.
                operations.PublishBountyAsync(title, description, category, timeRange, amount, location, managed, targetMany, images).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 发布赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task PublishBountyAsync(this IRewardsAPI operations, string title, string description, string category, System.Collections.Generic.IList<string> timeRange, double? amount = default(double?), System.Collections.Generic.IList<string> location = default(System.Collections.Generic.IList<string>), bool? managed = default(bool?), bool? targetMany = default(bool?), System.Collections.Generic.IList<string> images = default(System.Collections.Generic.IList<string>), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.PublishBountyWithHttpMessagesAsync(title, description, category, timeRange, amount, location, managed, targetMany, images, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 竞拍赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void AcceptBounty(this IRewardsAPI operations, RewardsApp.Service.Models.BountyAcceptionBindingModel body = default(RewardsApp.Service.Models.BountyAcceptionBindingModel))
            {
                // Blocking form of placing a bid on a bounty.
                operations.AcceptBountyAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 竞拍赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task AcceptBountyAsync(this IRewardsAPI operations, RewardsApp.Service.Models.BountyAcceptionBindingModel body = default(RewardsApp.Service.Models.BountyAcceptionBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.AcceptBountyWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 撤消竞拍
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void CancelAcception(this IRewardsAPI operations, RewardsApp.Service.Models.CancelAcceptionBindingModel body = default(RewardsApp.Service.Models.CancelAcceptionBindingModel))
            {
                // Blocking form of withdrawing a bid.
                operations.CancelAcceptionAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 撤消竞拍
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task CancelAcceptionAsync(this IRewardsAPI operations, RewardsApp.Service.Models.CancelAcceptionBindingModel body = default(RewardsApp.Service.Models.CancelAcceptionBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.CancelAcceptionWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 拒绝竞拍
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void RejectAcception(this IRewardsAPI operations, RewardsApp.Service.Models.RejectAcceptionBindingModel body = default(RewardsApp.Service.Models.RejectAcceptionBindingModel))
            {
                // Blocking form of rejecting a bid.
                operations.RejectAcceptionAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 拒绝竞拍
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task RejectAcceptionAsync(this IRewardsAPI operations, RewardsApp.Service.Models.RejectAcceptionBindingModel body = default(RewardsApp.Service.Models.RejectAcceptionBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.RejectAcceptionWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 赏金评论列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static System.Collections.Generic.IList<RewardsApp.Service.Models.CommentTransferModel> GetComments(this IRewardsAPI operations, string bountyId = default(string))
            {
                // The result may be null when the service returns no body.
                return operations.GetCommentsAsync(bountyId).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 赏金评论列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.Collections.Generic.IList<RewardsApp.Service.Models.CommentTransferModel>> GetCommentsAsync(this IRewardsAPI operations, string bountyId = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // The bountyId is forwarded unchanged, including null.
                using (var _result = await operations.GetCommentsWithHttpMessagesAsync(bountyId, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 评论赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void PostComment(this IRewardsAPI operations, RewardsApp.Service.Models.BountyPostCommentBindingModel body = default(RewardsApp.Service.Models.BountyPostCommentBindingModel))
            {
                // Blocking form of posting a comment.
                operations.PostCommentAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 评论赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task PostCommentAsync(this IRewardsAPI operations, RewardsApp.Service.Models.BountyPostCommentBindingModel body = default(RewardsApp.Service.Models.BountyPostCommentBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.PostCommentWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 扫描赏金状态
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void ScanBountyStatus(this IRewardsAPI operations)
            {
                // Takes no input, and the response is thrown away.
                operations.ScanBountyStatusAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 扫描赏金状态
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task ScanBountyStatusAsync(this IRewardsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.ScanBountyStatusWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 发送重置密码短信
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void SendResetPasswordCode(this IRewardsAPI operations, RewardsApp.Service.Models.ResetPasswordTokenBindingModel body = default(RewardsApp.Service.Models.ResetPasswordTokenBindingModel))
            {
                // Blocking form of sending the reset code.
                operations.SendResetPasswordCodeAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 发送重置密码短信
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task SendResetPasswordCodeAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ResetPasswordTokenBindingModel body = default(RewardsApp.Service.Models.ResetPasswordTokenBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.SendResetPasswordCodeWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 发送注册邮件
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void SendRegistrationCode(this IRewardsAPI operations, RewardsApp.Service.Models.RegisterCodeBindingModel body = default(RewardsApp.Service.Models.RegisterCodeBindingModel))
            {
                // Blocking form of sending the registration code.
                operations.SendRegistrationCodeAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 发送注册邮件
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task SendRegistrationCodeAsync(this IRewardsAPI operations, RewardsApp.Service.Models.RegisterCodeBindingModel body = default(RewardsApp.Service.Models.RegisterCodeBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.SendRegistrationCodeWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 发送更改邮箱验证码
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void SendChangeEmailCode(this IRewardsAPI operations, RewardsApp.Service.Models.ChangeEmailCodeBindingModel body = default(RewardsApp.Service.Models.ChangeEmailCodeBindingModel))
            {
                // Blocking form of sending the email-change code.
                operations.SendChangeEmailCodeAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 发送更改邮箱验证码
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task SendChangeEmailCodeAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ChangeEmailCodeBindingModel body = default(RewardsApp.Service.Models.ChangeEmailCodeBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.SendChangeEmailCodeWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 问题反馈
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.FeedbackTransferModel PostFeedback(this IRewardsAPI operations, RewardsApp.Service.Models.FeedbackCreateBindingModel body = default(RewardsApp.Service.Models.FeedbackCreateBindingModel))
            {
                // Unlike most posting calls here, this one returns the created model.
                return operations.PostFeedbackAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 问题反馈
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.FeedbackTransferModel> PostFeedbackAsync(this IRewardsAPI operations, RewardsApp.Service.Models.FeedbackCreateBindingModel body = default(RewardsApp.Service.Models.FeedbackCreateBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // The feedback model is taken from Body before the response is disposed.
                using (var _result = await operations.PostFeedbackWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 分页获取问题反馈列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.FeedbackListTransferModel GetFeedbacks(this IRewardsAPI operations, int? page = default(int?), int? pageSize = default(int?))
            {
                // The parameter here is named pageSize, while FetchAuditBounties calls the same
                // idea size.
                return operations.GetFeedbacksAsync(page, pageSize).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 分页获取问题反馈列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.FeedbackListTransferModel> GetFeedbacksAsync(this IRewardsAPI operations, int? page = default(int?), int? pageSize = default(int?), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // Paging values are forwarded unchanged, and null is allowed.
                using (var _result = await operations.GetFeedbacksWithHttpMessagesAsync(page, pageSize, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 追加反馈评分
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void RateFeedback(this IRewardsAPI operations, RewardsApp.Service.Models.RateFeedbackBindingModel body = default(RewardsApp.Service.Models.RateFeedbackBindingModel))
            {
                // Blocking form of rating a feedback entry.
                operations.RateFeedbackAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 追加反馈评分
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task RateFeedbackAsync(this IRewardsAPI operations, RewardsApp.Service.Models.RateFeedbackBindingModel body = default(RewardsApp.Service.Models.RateFeedbackBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.RateFeedbackWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 追加反馈回复
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void ReplyFeedback(this IRewardsAPI operations, RewardsApp.Service.Models.ReplyFeedbackBindingModel body = default(RewardsApp.Service.Models.ReplyFeedbackBindingModel))
            {
                // Blocking form of replying to a feedback entry.
                operations.ReplyFeedbackAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 追加反馈回复
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task ReplyFeedbackAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ReplyFeedbackBindingModel body = default(RewardsApp.Service.Models.ReplyFeedbackBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.ReplyFeedbackWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 获取赏金分发信息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static System.Collections.Generic.IList<RewardsApp.Service.Models.DistributionTransferModel> GetBountyDistributionInfo(this IRewardsAPI operations)
            {
                // Takes no parameters, so the result depends only on the service and the current
                // credentials.
                return operations.GetBountyDistributionInfoAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取赏金分发信息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.Collections.Generic.IList<RewardsApp.Service.Models.DistributionTransferModel>> GetBountyDistributionInfoAsync(this IRewardsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetBountyDistributionInfoWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 首页数据
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.OverviewTransferModel GetOverviewData(this IRewardsAPI operations)
            {
                // Blocking form of loading the home-page data.
                return operations.GetOverviewDataAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 首页数据
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.OverviewTransferModel> GetOverviewDataAsync(this IRewardsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetOverviewDataWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 系统消息列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static System.Collections.Generic.IList<RewardsApp.Service.Models.NotificationTransferModel> GetNotifications(this IRewardsAPI operations)
            {
                // The list may be null or empty.
                return operations.GetNotificationsAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 系统消息列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.Collections.Generic.IList<RewardsApp.Service.Models.NotificationTransferModel>> GetNotificationsAsync(this IRewardsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetNotificationsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 标为已读
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void MarkAsRead(this IRewardsAPI operations, RewardsApp.Service.Models.MarkAsReadBindingModel body = default(RewardsApp.Service.Models.MarkAsReadBindingModel))
            {
                // Blocking form of marking items as read.
                operations.MarkAsReadAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 标为已读
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task MarkAsReadAsync(this IRewardsAPI operations, RewardsApp.Service.Models.MarkAsReadBindingModel body = default(RewardsApp.Service.Models.MarkAsReadBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.MarkAsReadWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 删除系统消息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void DeleteNotifications(this IRewardsAPI operations, RewardsApp.Service.Models.DeleteNotificationsBindingModel body = default(RewardsApp.Service.Models.DeleteNotificationsBindingModel))
            {
                // Blocking form of deleting notifications.
                operations.DeleteNotificationsAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 删除系统消息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task DeleteNotificationsAsync(this IRewardsAPI operations, RewardsApp.Service.Models.DeleteNotificationsBindingModel body = default(RewardsApp.Service.Models.DeleteNotificationsBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.DeleteNotificationsWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 指派订单员工
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void AssignOrderEmployee(this IRewardsAPI operations, RewardsApp.Service.Models.OrderAssignBindingModel body = default(RewardsApp.Service.Models.OrderAssignBindingModel))
            {
                // Blocking form of assigning an employee to an order.
                operations.AssignOrderEmployeeAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 指派订单员工
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task AssignOrderEmployeeAsync(this IRewardsAPI operations, RewardsApp.Service.Models.OrderAssignBindingModel body = default(RewardsApp.Service.Models.OrderAssignBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.AssignOrderEmployeeWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 获取订单列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.OrdersTransferModel GetOrders(this IRewardsAPI operations, RewardsApp.Service.Models.GetOrdersBindingModel body = default(RewardsApp.Service.Models.GetOrdersBindingModel))
            {
                // Filtering is sent as a request body, not as query values.
                return operations.GetOrdersAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取订单列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.OrdersTransferModel> GetOrdersAsync(this IRewardsAPI operations, RewardsApp.Service.Models.GetOrdersBindingModel body = default(RewardsApp.Service.Models.GetOrdersBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetOrdersWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 审核实名认证
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void AuditRealNameAuth(this IRewardsAPI operations, RewardsApp.Service.Models.RealNameAuthAuditBindingModel body = default(RewardsApp.Service.Models.RealNameAuthAuditBindingModel))
            {
                // Blocking form of the real-name audit.
                operations.AuditRealNameAuthAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 审核实名认证
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task AuditRealNameAuthAsync(this IRewardsAPI operations, RewardsApp.Service.Models.RealNameAuthAuditBindingModel body = default(RewardsApp.Service.Models.RealNameAuthAuditBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.AuditRealNameAuthWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 获取未审核的实名认证
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static System.Collections.Generic.IList<RewardsApp.Service.Models.RealNameAuthTransferModel> GetUnauditedRecords(this IRewardsAPI operations)
            {
                // Returns the deserialized list, or null when the response has no body.
                return operations.GetUnauditedRecordsAsync().GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取未审核的实名认证
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.Collections.Generic.IList<RewardsApp.Service.Models.RealNameAuthTransferModel>> GetUnauditedRecordsAsync(this IRewardsAPI operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetUnauditedRecordsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 提交实名认证
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void ApplyRealNameAuth(this IRewardsAPI operations, string realName, string sSN, System.Collections.Generic.IList<string> images)
            {
                // All three arguments are required positionally and have no defaults. Null values
                // are not checked here.
                operations.ApplyRealNameAuthAsync(realName, sSN, images).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 提交实名认证
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task ApplyRealNameAuthAsync(this IRewardsAPI operations, string realName, string sSN, System.Collections.Generic.IList<string> images, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.ApplyRealNameAuthWithHttpMessagesAsync(realName, sSN, images, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 获取举报列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.ReportsTransferModel GetReports(this IRewardsAPI operations, RewardsApp.Service.Models.GetReportsBindingModel body = default(RewardsApp.Service.Models.GetReportsBindingModel))
            {
                // Blocking form of fetching the report list.
                return operations.GetReportsAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取举报列表
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.ReportsTransferModel> GetReportsAsync(this IRewardsAPI operations, RewardsApp.Service.Models.GetReportsBindingModel body = default(RewardsApp.Service.Models.GetReportsBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetReportsWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 举报赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void ReportBounty(this IRewardsAPI operations, RewardsApp.Service.Models.ReportBindingModel body = default(RewardsApp.Service.Models.ReportBindingModel))
            {
                // Blocking form of submitting a report.
                operations.ReportBountyAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 举报赏金
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task ReportBountyAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ReportBindingModel body = default(RewardsApp.Service.Models.ReportBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.ReportBountyWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 指派举报员工
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void AssignReportEmployee(this IRewardsAPI operations, RewardsApp.Service.Models.ReportAssignBindingModel body = default(RewardsApp.Service.Models.ReportAssignBindingModel))
            {
                // Blocking form of assigning an employee to a report.
                operations.AssignReportEmployeeAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 指派举报员工
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task AssignReportEmployeeAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ReportAssignBindingModel body = default(RewardsApp.Service.Models.ReportAssignBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.AssignReportEmployeeWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 核实无误
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void AcceptReport(this IRewardsAPI operations, RewardsApp.Service.Models.ReportAcceptBindingModel body = default(RewardsApp.Service.Models.ReportAcceptBindingModel))
            {
                // Blocking form of accepting a report.
                operations.AcceptReportAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 核实无误
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task AcceptReportAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ReportAcceptBindingModel body = default(RewardsApp.Service.Models.ReportAcceptBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.AcceptReportWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 经调查核实确有其事
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void RejectReport(this IRewardsAPI operations, RewardsApp.Service.Models.ReportRejectBindingModel body = default(RewardsApp.Service.Models.ReportRejectBindingModel))
            {
                // Blocking form of rejecting a report.
                operations.RejectReportAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 经调查核实确有其事
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task RejectReportAsync(this IRewardsAPI operations, RewardsApp.Service.Models.ReportRejectBindingModel body = default(RewardsApp.Service.Models.ReportRejectBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.RejectReportWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 赏金搜索
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.SearchTransferModel Search(this IRewardsAPI operations, RewardsApp.Service.Models.BountySearchBindingModel body = default(RewardsApp.Service.Models.BountySearchBindingModel))
            {
                // Returns the same model type as FetchAuditBounties.
                return operations.SearchAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 赏金搜索
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.SearchTransferModel> SearchAsync(this IRewardsAPI operations, RewardsApp.Service.Models.BountySearchBindingModel body = default(RewardsApp.Service.Models.BountySearchBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.SearchWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 获取交易聊天记录
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static System.Collections.Generic.IList<RewardsApp.Service.Models.TradeChatTransferModel> GetTradeChats(this IRewardsAPI operations, string tradeId = default(string))
            {
                // A null tradeId is forwarded unchanged.
                return operations.GetTradeChatsAsync(tradeId).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取交易聊天记录
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.Collections.Generic.IList<RewardsApp.Service.Models.TradeChatTransferModel>> GetTradeChatsAsync(this IRewardsAPI operations, string tradeId = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetTradeChatsWithHttpMessagesAsync(tradeId, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 发送聊天消息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void PostChat(this IRewardsAPI operations, RewardsApp.Service.Models.TradeChatBindingModel body = default(RewardsApp.Service.Models.TradeChatBindingModel))
            {
                // Blocking form of sending a chat message. Nothing is returned, so there is no
                // echo of the sent message.
                operations.PostChatAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 发送聊天消息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task PostChatAsync(this IRewardsAPI operations, RewardsApp.Service.Models.TradeChatBindingModel body = default(RewardsApp.Service.Models.TradeChatBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.PostChatWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 改变交易状态
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void ChangeTradeStatus(this IRewardsAPI operations, RewardsApp.Service.Models.TradeStatusChangeBindingModel body = default(RewardsApp.Service.Models.TradeStatusChangeBindingModel))
            {
                // Blocking form of changing the trade status.
                operations.ChangeTradeStatusAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 改变交易状态
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task ChangeTradeStatusAsync(this IRewardsAPI operations, RewardsApp.Service.Models.TradeStatusChangeBindingModel body = default(RewardsApp.Service.Models.TradeStatusChangeBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.ChangeTradeStatusWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }

            /// <summary>
            /// 获取交易信息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static RewardsApp.Service.Models.TradeAggregateTransferModel GetTradeAggregate(this IRewardsAPI operations, string tradeId = default(string))
            {
                // Blocking form of loading the trade details.
                return operations.GetTradeAggregateAsync(tradeId).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 获取交易信息
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<RewardsApp.Service.Models.TradeAggregateTransferModel> GetTradeAggregateAsync(this IRewardsAPI operations, string tradeId = default(string), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                using (var _result = await operations.GetTradeAggregateWithHttpMessagesAsync(tradeId, null, cancellationToken).ConfigureAwait(false))
                {
                    return _result.Body;
                }
            }

            /// <summary>
            /// 创建交易
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static void CreateTrade(this IRewardsAPI operations, RewardsApp.Service.Models.TradeCreateBindingModel body = default(RewardsApp.Service.Models.TradeCreateBindingModel))
            {
                // Blocking form of creating a trade. The created trade is not returned, so callers
                // must fetch it separately if they need it.
                operations.CreateTradeAsync(body).GetAwaiter().GetResult();
            }

            /// <summary>
            /// 创建交易
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task CreateTradeAsync(this IRewardsAPI operations, RewardsApp.Service.Models.TradeCreateBindingModel body = default(RewardsApp.Service.Models.TradeCreateBindingModel), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                (await operations.CreateTradeWithHttpMessagesAsync(body, null, cancellationToken).ConfigureAwait(false)).Dispose();
            }
    }
}
