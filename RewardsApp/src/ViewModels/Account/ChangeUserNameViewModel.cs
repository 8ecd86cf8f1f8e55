/*
 * Renames the signed-in user. SubmitCommand sends the inherited UserName as the old name and
 * NewUserName as the new one, refreshes the token pair and writes the returned ticket to the
 * AuthTicket preference. HTTP failures are mapped to localized ErrorMessage text, and an empty
 * message means success.
 */
using System;
using System.Net;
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
    [System.Composition.Export(typeof(ChangeUserNameViewModel))]
    public class ChangeUserNameViewModel : BaseViewModel
    {
        public Command SubmitCommand { get; }

        private string newUserName;

        public string NewUserName
        {
            get => newUserName;

            set => SetProperty(ref newUserName, value);
        }

        public ChangeUserNameViewModel()
        {
            // Enabled only when not busy, NewUserName is set and differs from UserName, and
            // AccessToken is non-empty. The comparison is ordinal and case-sensitive, so renaming
            // "Bob" to "bob" is allowed.
            SubmitCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    await service.ChangeUserNameAsync(new ChangeUserNameBindingModel
                    {
                        OldName = UserName,
                        NewName = NewUserName
                    });

                    // The refresh follows the rename, so the stored ticket's UserName is whatever
                    // the server returns after the change.
                    var ticket = await service.RefreshTokenAsync(new RefreshTokenBindingModel
                    {
                        AccessToken = AccessToken,
                        RefreshToken = RefreshToken
                    });

                    // Replaces the stored ticket with all fields copied from the refreshed one.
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

                    ErrorMessage = string.Empty;
                }
                catch (Exception ex)
                {
                    if (ex is HttpOperationException httpOperationException)
                    {
                        // Statuses 400, 409 and 404 have their own messages; every other status or
                        // exception type gets the default.
                        ErrorMessage = httpOperationException.Response.StatusCode switch
                        {
                            HttpStatusCode.BadRequest => Language.ChangeName400,
                            HttpStatusCode.Conflict => Language.ChangeName409,
                            HttpStatusCode.NotFound => Language.ChangeName404,
                            _ => Language.ChangeNameDefaultError
                        };
                    }
                    else
                        ErrorMessage = Language.ChangeNameDefaultError;
                }
                finally
                {
                    // Clears IsBusy whether the rename succeeded or not.
                    IsBusy = false;
                }

            }, () => !(IsBusy ?? false) && !(NewUserName is null) && NewUserName != UserName && !string.IsNullOrEmpty(AccessToken));
        }
    }
}
