/*
 * Runs a two-step email change for a signed-in user. SendCodeCommand posts the new Email, which
 * comes from LoginViewModel, starts a 90-second countdown in SecondsRemaining and keeps the
 * response body as Token. SubmitCommand then sends that Token with the Code the user typed. After
 * the change succeeds, it refreshes the token pair and saves the new ticket as JSON under the
 * AuthTicket preference. Both commands set IsBusy for their whole run and turn HTTP status codes
 * into localized ErrorMessage text.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Rest;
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
    [Preserve(AllMembers = true)]
    [System.Composition.Export(typeof(ChangeEmailViewModel))]
    public class ChangeEmailViewModel : LoginViewModel
    {
        /// <summary>
        /// Countdown shown after a code is requested; it starts at 90, and the timer restores it to
        /// 90 when it reaches zero.
        /// </summary>
        private int? secondsRemaining = 90;

        /// <summary>
        /// Raw response body from the send-code call. SubmitCommand's can-execute check requires it
        /// to be non-null, so a code must be requested successfully before a submit is possible.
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

        public Command SubmitCommand { get; set; }

        public Command SendCodeCommand { get; set; }

        public ChangeEmailViewModel()
        {
            // Enabled only when not busy and both AccessToken and Email are non-empty; a null
            // IsBusy counts as not busy.
            SendCodeCommand = new Command(async () =>
            {
                IsBusy = true;

                // Ticks once a second, and returning true keeps it running. From 90 the value
                // reaches 0 after 90 ticks; it is then set back to 90 and the callback returns
                // false to stop. The timer starts before the request and runs whether or not the
                // request succeeds.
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
                    // Uses the inherited AccessToken as the credential; the using declaration
                    // disposes the client when the try block ends.
                    using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    // The WithHttpMessages variant returns the HTTP response itself, whose body is
                    // read next.
                    var response = await service.SendChangeEmailCodeWithHttpMessagesAsync(new ChangeEmailCodeBindingModel
                    {
                        NewEmail = Email
                    });

                    // The whole body is stored as text without parsing.
                    Token = await response.Response.Content.ReadAsStringAsync();
                }
                catch (Exception ex)
                {
                    // Status 400 and 409 have their own messages. Any other status, or any
                    // exception that is not an HttpOperationException, gets the default message.
                    if (ex is HttpOperationException httpOperationException)
                    {
                        ErrorMessage = httpOperationException.Response.StatusCode switch
                        {
                            HttpStatusCode.BadRequest => Language.ChangeEmailCode400,
                            HttpStatusCode.Conflict => Language.ChangeEmailCode409,
                            _ => Language.ChangeEmailCodeDefaultError
                        };
                    }
                    else
                        ErrorMessage = Language.ChangeEmailCodeDefaultError;
                }
                finally
                {
                    // Runs after success and failure alike, so the IsBusy part of both can-execute
                    // checks passes again.
                    IsBusy = false;
                }

            }, () => !(IsBusy ?? false) && !string.IsNullOrEmpty(AccessToken) && !string.IsNullOrEmpty(Email));

            // Enabled only when not busy, Token and Code are non-null and AccessToken is not
            // blank; an empty Code still passes.
            SubmitCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    using var service = new RewardsAPI(new TokenCredentials(AccessToken))
                    {
                        BaseUri = new Uri(Constants.BaseUri)
                    };
                    await service.ChangeUserEmailAsync(new ChangeEmailBindingModel
                    {
                        Token = Token,
                        Code = Code
                    });

                    // Runs only after the email change returns. If this refresh throws, the error
                    // is still reported with the change-email messages.
                    var ticket = await service.RefreshTokenAsync(new RefreshTokenBindingModel
                    {
                        AccessToken = AccessToken,
                        RefreshToken = RefreshToken
                    });

                    // Copies every field of the returned ticket into the app's AuthTicket and
                    // overwrites the stored JSON under the same key.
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

                    // An empty ErrorMessage signals success.
                    ErrorMessage = string.Empty;
                }
                catch (Exception ex)
                {
                    if (ex is HttpOperationException httpOperationException)
                    {
                        ErrorMessage = httpOperationException.Response.StatusCode switch
                        {
                            HttpStatusCode.BadRequest => Language.ChangeEmail400,
                            HttpStatusCode.NotFound => Language.ChangeEmail404,
                            _ => Language.ChangeEmailDefaultError
                        };
                    }
                    else
                        ErrorMessage = Language.ChangeEmailDefaultError;
                }
                finally
                {
                    IsBusy = false;
                }
            }, () => !(IsBusy ?? false) && !(Token is null) && !(Code is null) && !string.IsNullOrWhiteSpace(AccessToken));
        }
    }
}
