/*
 * Resets a forgotten password without an access token, since both calls use DefaultCredentials.
 * SendForgotPasswordCodeCommand posts Email from LoginViewModel, starts a 90-second countdown and
 * stores the response body as Token. ResetPasswordCommand then sends Token, the user's Code and
 * the new password pair. A successful reset clears Token, so a new code must be requested before
 * another reset can run.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Rest;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Account
{
    [Preserve(AllMembers = true)]
    [System.Composition.Export(typeof(ForgotPasswordViewModel))]
    public class ForgotPasswordViewModel : LoginViewModel
    {
        /// <summary>
        /// Countdown after a code request; starts at 90, and the timer puts it back to 90 when it
        /// reaches zero.
        /// </summary>
        private int? secondsRemaining = 90;

        /// <summary>
        /// Raw body returned by the send-code call, passed back unchanged in the reset request.
        /// </summary>
        private string token;
        public int? SecondsRemaining
        {
            get => secondsRemaining;

            set => SetProperty(ref secondsRemaining, value);
        }

        public string Token
        {
            get => token;

            set => SetProperty(ref token, value);
        }

        private string code;

        public string Code
        {
            get => code;

            set => SetProperty(ref code, value);
        }

        private string newPassword;

        public string NewPassword
        {
            get => newPassword;

            set => SetProperty(ref newPassword, value);
        }

        private string confirmNewPassword;

        public string ConfirmNewPassword
        {
            get => confirmNewPassword;

            set => SetProperty(ref confirmNewPassword, value);
        }

        public Command SendForgotPasswordCodeCommand { get; }

        public Command ResetPasswordCommand { get; }

        public ForgotPasswordViewModel()
        {
            // Enabled only when not busy, NewPassword is non-null and equals ConfirmNewPassword,
            // and Token and Code are both non-null.
            ResetPasswordCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    // DefaultCredentials is used in place of a TokenCredentials built from
                    // AccessToken.
                    using var service = new Service.RewardsAPI(new DefaultCredentials())
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    await service.ResetPasswordAsync(new ResetPasswordBindingModel
                    {
                        NewPassword = NewPassword,
                        ConfirmNewPassword = ConfirmNewPassword,
                        Token = Token,
                        Code = Code
                    });
                    // Clearing Token fails the reset command's can-execute check until a new code
                    // is sent.
                    Token = null;
                    ErrorMessage = string.Empty;
                }
                catch (Exception ex)
                {
                    if (ex is HttpOperationException httpOperationException)
                    {
                        // Statuses 400 and 404 have their own messages; any other status or a
                        // non-HTTP exception gets the default.
                        ErrorMessage = httpOperationException.Response.StatusCode switch
                        {
                            HttpStatusCode.BadRequest => Language.ResetPassword400,
                            HttpStatusCode.NotFound => Language.ResetPassword404,
                            _ => Language.ResetPasswordDefaultError
                        };
                    }
                    else
                        ErrorMessage = Language.ResetPasswordDefaultError;
                }
                finally
                {
                    IsBusy = false;
                }

            }, () => !(IsBusy ?? false) && !(NewPassword is null) && ConfirmNewPassword == NewPassword && !(Token is null) && !(Code is null));

            // Enabled when not busy and Email is non-null. An empty Email still passes here,
            // unlike the email-change flow, which checks for null or empty.
            SendForgotPasswordCodeCommand = new Command(async () =>
            {
                IsBusy = true;

                // Each second decrements the countdown and keeps the timer alive while the value
                // is above zero. After 90 ticks it reaches 0, is reset to 90 and returns false to
                // stop. It runs whether or not the request below succeeds.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    SecondsRemaining--;

                    if (SecondsRemaining > 0)
                        return true;
                    else
                    {
                        SecondsRemaining = 90;
                        return false;
                    }
                });

                try
                {
                    using var service = new Service.RewardsAPI(new DefaultCredentials())
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    // The WithHttpMessages call exposes the raw response, whose body becomes the
                    // token.
                    var response = await service.SendResetPasswordCodeWithHttpMessagesAsync(new ResetPasswordTokenBindingModel
                    {
                        Email = Email
                    });

                    // Stored as plain text; nothing is parsed.
                    Token = await response.Response.Content.ReadAsStringAsync();
                }
                catch (Exception ex)
                {
                    if (ex is HttpOperationException httpOperationException)
                    {
                        // Maps statuses 400 and 404 to specific messages and falls back to the
                        // default for everything else.
                        ErrorMessage = httpOperationException.Response.StatusCode switch
                        {
                            HttpStatusCode.BadRequest => Language.ResetPasswordCode400,
                            HttpStatusCode.NotFound => Language.ResetPasswordCode404,
                            _ => Language.ResetPasswordCodeDefaultError
                        };
                    }
                    else
                        ErrorMessage = Language.ResetPasswordCodeDefaultError;
                }
                finally
                {
                    IsBusy = false;
                }

            }, () => !(IsBusy ?? false) && !(Email is null));
        }
    }
}
