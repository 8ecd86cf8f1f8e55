/*
 * Signs a user in with email and password and keeps the returned session. LoginCommand calls
 * RewardsAPI with no bearer token, stores the ticket as JSON under the "AuthTicket" preference
 * key, copies RealNameStatus and IsEmployee onto the view model, and turns failures into localized
 * messages. IsBusy is set for the length of the request, and the command's can-execute check reads
 * it.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Account
{
    /// <summary>
    /// Login screen view model: authenticates by email and password and stores the returned ticket.
    /// </summary>
    [Preserve(AllMembers = true)]
    [System.Composition.Export(typeof(LoginPageViewModel))]
    public class LoginPageViewModel : LoginViewModel
    {
        private string password;

        public string Password
        {
            get => password;

            set
            {
                // Skips SetProperty when the value is unchanged.
                if (password == value)
                    return;

                SetProperty(ref password, value);
            }
        }

        public Command LoginCommand { get; set; }

        public LoginPageViewModel()
        {
            // Can run only when Email and Password are non-null and no request is in progress.
            LoginCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    // The user has no token yet, so DefaultCredentials is used. A new client is
                    // created for each press and disposed when the try block ends.
                    using var service = new Service.RewardsAPI(new DefaultCredentials())
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    var ticket = await service.AuthenticateAsync(new AuthBindingModel
                    {
                        Account = Email,
                        Password = Password
                    });

                    // The ticket is written before the view model fields change, so a failed write
                    // leaves them unchanged and shows the default login error.
                    Preferences.Set("AuthTicket", JsonConvert.SerializeObject(
                        new AuthTicket
                        {
                            Token = ticket.Token,
                            RefreshToken = ticket.RefreshToken,
                            UserId = ticket.UserId,
                            UserName = ticket.UserName,
                            IsEmployee = ticket.IsEmployee ?? false,
                            RealNameStatus = ticket.RealNameStatus,
                            IssuedDateUtc = ticket.IssuedDateUtc,
                            ExpiresDateUtc = ticket.ExpiresDateUtc
                        }));

                    // Copied onto the view model as well, so the page can act on them without
                    // reading preferences.
                    RealNameStatus = ticket.RealNameStatus;
                    // A missing IsEmployee becomes false here and in the stored ticket.
                    IsEmployee = ticket.IsEmployee ?? false;

                    // An empty ErrorMessage marks success. Every failure path sets a non-empty
                    // localized message instead.
                    ErrorMessage = string.Empty;
                }
                catch (Exception ex)
                {
                    // Only this exception type carries an HTTP status. Network errors, failed
                    // storage and other exceptions all get the default message.
                    if (ex is Microsoft.Rest.HttpOperationException httpOperationException)
                    {
                        // 423 means the account is locked.
                        ErrorMessage = httpOperationException.Response.StatusCode switch
                        {
                            HttpStatusCode.BadRequest => Language.Login400,
                            HttpStatusCode.NotFound => Language.Login404,
                            HttpStatusCode.Locked => Language.Login423,
                            _ => Language.LoginDefaultError
                        };
                    }
                    else
                        ErrorMessage = Language.LoginDefaultError;
                }
                finally
                {
                    // This runs in finally, so IsBusy is cleared even when the request or the
                    // storing step throws.
                    IsBusy = false;
                }
            }, () => !(IsBusy ?? false) && !(Email is null) && !(Password is null));
        }
    }
}
