/*
 * Changes the signed-in user's password in one call. It then refreshes the token pair with the
 * current AccessToken and RefreshToken and saves the returned ticket as JSON under the AuthTicket
 * preference. IsBusy is held for the whole sequence, and HTTP status codes from either call become
 * localized ErrorMessage text.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Rest;
using Newtonsoft.Json;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.Service.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using RewardsApp.Service;

namespace RewardsApp.ViewModels.Account
{
    [Preserve(AllMembers = true)]
    [System.Composition.Export(typeof(ChangePasswordViewModel))]
    public class ChangePasswordViewModel : BaseViewModel
    {
        private string oldPassword;

        public string OldPassword
        {
            get => oldPassword;

            set => SetProperty(ref oldPassword, value);
        }

        private string newPassword;

        public string NewPassword
        {
            get => newPassword;

            set => SetProperty(ref newPassword, value);
        }

        private string confirmPassword;

        public string ConfirmPassword
        {
            get => confirmPassword;

            set => SetProperty(ref confirmPassword, value);
        }

        public Command SubmitCommand { get; set; }

        public ChangePasswordViewModel()
        {
            // Can run only when not busy, the old and new passwords are non-null, the confirmation
            // equals the new password and AccessToken is non-empty. Empty strings pass the null
            // checks, so with all three fields empty the command is still enabled.
            SubmitCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    // ConfirmPassword is sent as ConfirmNewPassword, even though the can-execute
                    // check has already required it to equal NewPassword.
                    await service.ChangePasswordAsync(new ChangePasswordBindingModel
                    {
                        OldPassword = OldPassword,
                        NewPassword = NewPassword,
                        ConfirmNewPassword = ConfirmPassword
                    });

                    // Reached only if the password change did not throw. A failure here is still
                    // reported with the change-password messages.
                    var ticket = await service.RefreshTokenAsync(new RefreshTokenBindingModel
                    {
                        AccessToken = AccessToken,
                        RefreshToken = RefreshToken
                    });
                    
                    // Overwrites the stored ticket with every field copied from the refreshed one.
                    Preferences.Set("AuthTicket", JsonConvert.SerializeObject(
                        new AuthTicket
                        {
                            Token = ticket.Token,
                            RefreshToken = ticket.RefreshToken,
                            UserId = ticket.UserId,
                            UserName = ticket.UserName,
                            IsEmployee = ticket.IsEmployee,
                            RealNameStatus = ticket.RealNameStatus,
                            IssuedDateUtc = ticket.IssuedDateUtc,
                            ExpiresDateUtc = ticket.ExpiresDateUtc
                        }));

                    // An empty ErrorMessage marks success.
                    ErrorMessage = string.Empty;
                }
                catch (Exception ex)
                {
                    if (ex is HttpOperationException httpOperationException)
                    {
                        // Statuses 400, 404 and 412 each map to their own message. Anything else,
                        // including non-HTTP exceptions, gets the default.
                        ErrorMessage = httpOperationException.Response.StatusCode switch
                        {
                            HttpStatusCode.BadRequest => Language.ChangePassword400,
                            HttpStatusCode.NotFound => Language.ChangePassword404,
                            HttpStatusCode.PreconditionFailed => Language.ChangePassword412,
                            _ => Language.ChangePasswordDefaultError
                        };
                    }
                    else
                        ErrorMessage = Language.ChangePasswordDefaultError;
                }
                finally
                {
                    // Clears IsBusy after success or failure so the command can be enabled again.
                    IsBusy = false;
                }
            }, () => !(IsBusy ?? false) 
            && !(OldPassword is null) 
            && !(NewPassword is null) 
            && ConfirmPassword == NewPassword 
            && !string.IsNullOrEmpty(AccessToken));
        }
    }
}
