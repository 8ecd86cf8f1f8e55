// Part of the backend stand-in written for this project: sign up, log in, tokens, forgot
// password, account changes, real-name requests, log out and account deletion.
using System.Net.Mail;
using RewardsApp.Service.Models;
using static RewardsServer.Web;

namespace RewardsServer
{
    /// <summary>
    /// Registers the account endpoints on the web application. All of them share the one Store
    /// taken from its services, and the handlers read and change its user, session, code and
    /// real-name lists in place. Verification codes take two calls: a code route stores one through
    /// SendCode, and the matching route redeems it through FindCode with token and code, then
    /// removes it from the store. Bad input ends either as an HttpError thrown by CheckEmail,
    /// CheckPassword or a failed lookup, or as a status code returned by the handler.
    /// </summary>
    public static class AccountRoutes
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();

            // 409 when another account has the name, ignoring case.
            app.MapGet("api/account/nameunique", (HttpContext context) =>
            {
                var name = context.Query("name");
                return string.IsNullOrWhiteSpace(name) ? Results.StatusCode(400)
                    : store.FindAccount(name) != null ? Results.StatusCode(409) : Results.Ok();
            });

            app.MapPost("api/account/registrationcode", async (HttpContext context) =>
            {
                var body = await context.ReadJson<RegisterCodeBindingModel>();
                CheckEmail(body.Account);
                return store.FindAccount(body.Account) != null ? Results.StatusCode(409) : store.SendCode("register", body.Account, null);
            });

            app.MapPost("api/account/register", async (HttpContext context) =>
            {
                var body = await context.ReadJson<RegisterBindingModel>();
                CheckPassword(body.Password, body.ConfirmPassword);
                if (string.IsNullOrWhiteSpace(body.UserName) || body.UserName.Contains('@'))
                {
                    return Results.StatusCode(400);
                }
                var code = store.FindCode("register", body.Token, body.Code);
                if (store.FindAccount(body.UserName) != null || store.FindAccount(code.Address) != null)
                {
                    return Results.StatusCode(409);
                }
                store.Users.Add(new User { Name = body.UserName.Trim(), Email = code.Address, Password = body.Password });
                store.Codes.Remove(code);
                return Results.Ok();
            });

            // 404 no account, 423 locked, 400 wrong password; five wrong ones lock for 15 minutes.
            app.MapPost("api/account/authenticate", async (HttpContext context) =>
            {
                var body = await context.ReadJson<AuthBindingModel>();
                var user = store.FindAccount(body.Account) ?? throw new HttpError(404);
                if (user.LockedUntil > DateTimeOffset.UtcNow)
                {
                    return Results.StatusCode(423);
                }
                if (user.Password != body.Password)
                {
                    user.FailedLogins++;
                    if (user.FailedLogins >= 5)
                    {
                        user.FailedLogins = 0;
                        user.LockedUntil = DateTimeOffset.UtcNow.AddMinutes(15);
                    }
                    return Results.StatusCode(400);
                }
                user.FailedLogins = 0;
                return Json(store.SignIn(user));
            });

            // A new pair for a live refresh token and its own access token. The old refresh token
            // stops working; the old access token lives out its hour.
            app.MapPost("api/account/refreshtoken", async (HttpContext context) =>
            {
                var body = await context.ReadJson<RefreshTokenBindingModel>();
                var session = store.Sessions.FirstOrDefault(s => s.RefreshToken != null && s.RefreshToken == body.RefreshToken && s.AccessToken == body.AccessToken
                                                              && s.RefreshExpires > DateTimeOffset.UtcNow && store.Users.Contains(s.User)) ?? throw new HttpError(400);
                session.RefreshToken = null;
                return Json(store.SignIn(session.User));
            });

            app.MapPost("api/account/resetpasswordcode", async (HttpContext context) =>
            {
                var body = await context.ReadJson<ResetPasswordTokenBindingModel>();
                CheckEmail(body.Email);
                var user = store.Users.FirstOrDefault(u => string.Equals(u.Email, body.Email.Trim(), StringComparison.OrdinalIgnoreCase));
                return user == null ? Results.StatusCode(404) : store.SendCode("reset", user.Email, user);
            });

            app.MapPost("api/account/resetpassword", async (HttpContext context) =>
            {
                var body = await context.ReadJson<ResetPasswordBindingModel>();
                CheckPassword(body.NewPassword, body.ConfirmNewPassword);
                var code = store.FindCode("reset", body.Token, body.Code);
                if (!store.Users.Contains(code.User))
                {
                    return Results.StatusCode(404);
                }
                code.User.Password = body.NewPassword;
                code.User.LockedUntil = default;
                store.Codes.Remove(code);
                return Results.Ok();
            });

            app.MapPost("api/account/changeemailcode", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var body = await context.ReadJson<ChangeEmailCodeBindingModel>();
                CheckEmail(body.NewEmail);
                return store.FindAccount(body.NewEmail) != null ? Results.StatusCode(409) : store.SendCode("email", body.NewEmail, me);
            });

            app.MapPost("api/account/changeemail", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var body = await context.ReadJson<ChangeEmailBindingModel>();
                var code = store.FindCode("email", body.Token, body.Code);
                if (code.User != me)
                {
                    return Results.StatusCode(400);
                }
                if (store.FindAccount(code.Address) != null)
                {
                    return Results.StatusCode(409);
                }
                me.Email = code.Address;
                store.Codes.Remove(code);
                return Results.Ok();
            });

            // 412 when the current password is wrong.
            app.MapPost("api/account/changepassword", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var body = await context.ReadJson<ChangePasswordBindingModel>();
                if (body.OldPassword != me.Password)
                {
                    return Results.StatusCode(412);
                }
                CheckPassword(body.NewPassword, body.ConfirmNewPassword);
                me.Password = body.NewPassword;
                return Results.Ok();
            });

            app.MapPost("api/account/changename", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var body = await context.ReadJson<ChangeUserNameBindingModel>();
                if (string.IsNullOrWhiteSpace(body.NewName) || body.NewName.Contains('@') || body.OldName != me.Name)
                {
                    return Results.StatusCode(400);
                }
                var other = store.FindAccount(body.NewName);
                if (other != null && other != me)
                {
                    return Results.StatusCode(409);
                }
                me.Name = body.NewName.Trim();
                return Results.Ok();
            });

            // Multipart RealName, SSN and exactly two JPEG Images; the member then waits for audit.
            app.MapPut("api/realnameauth", async (HttpContext context) =>
            {
                var me = store.Caller(context);
                var form = await context.ReadForm();
                var images = form.Files.Where(f => f.Name == "Images").Select(ReadFile).ToList();
                if (string.IsNullOrWhiteSpace(form["RealName"]) || string.IsNullOrWhiteSpace(form["SSN"]) || images.Count != 2 || !images.All(Store.IsJpeg))
                {
                    return Results.StatusCode(400);
                }
                if (me.RealNameStatus == "Auditing" || me.RealNameStatus == "Passed")
                {
                    return Results.StatusCode(409);
                }
                var request = new RealNameRequest { User = me, RealName = form["RealName"], Ssn = form["SSN"], IdCardA = images[0], IdCardB = images[1] };
                store.RealNameRequests.Add(request);
                me.RealNameStatus = "Auditing";
                store.Push(Store.EmployeeGroup, "RealNameAuthApplied", request.ToModel());
                return Results.StatusCode(201);
            });

            // Ends the session of the refresh token, its access token included.
            app.MapPost("api/account/logout", (HttpContext context) =>
            {
                var session = store.Sessions.FirstOrDefault(s => s.RefreshToken != null && s.RefreshToken == context.Query("refreshToken"));
                store.Sessions.Remove(session ?? throw new HttpError(400));
                return Results.Ok();
            });

            app.MapDelete("api/account/user", (HttpContext context) =>
            {
                var me = store.Caller(context);
                store.Users.Remove(me);
                store.Sessions.RemoveAll(s => s.User == me);
                return Results.Ok();
            });
        }

        /// <summary>
        /// The bytes of one uploaded file.
        /// </summary>
        public static byte[] ReadFile(IFormFile file)
        {
            using var stream = new MemoryStream();
            file.CopyTo(stream);
            return stream.ToArray();
        }

        private static void CheckEmail(string email)
        {
            if (!MailAddress.TryCreate(email?.Trim(), out var address) || !address.Host.Contains('.'))
            {
                throw new HttpError(400);
            }
        }

        /// <summary>
        /// A password has at least six characters and matches its confirmation, else 400.
        /// </summary>
        private static void CheckPassword(string password, string confirmation)
        {
            if (password == null || password.Length < 6 || password != confirmation)
            {
                throw new HttpError(400);
            }
        }
    }
}
