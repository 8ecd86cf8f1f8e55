/*
 * Drives a sign-up form through three commands: checking that a name is free, sending a
 * registration code to the email address, and registering the account. Each command opens a fresh
 * RewardsAPI client against Constants.BaseUri, sets IsBusy while it runs and turns failures into a
 * localized ErrorMessage. Sending a code stores the response body as Token and starts a 90-second
 * countdown in SecondsRemaining. Registration then submits Name, Password, ConfirmPassword, Token
 * and Code, and clears Token on success. The sign-up command's can-execute check requires accepted
 * terms, every field filled and matching passwords.
 */
namespace RewardsApp.ViewModels.Account
{
    using System;
    using System.Composition;
    using System.Net;
    using RewardsApp.Resources;
    using RewardsApp.Service;
    using RewardsApp.Service.Models;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Export(typeof(SignUpPageViewModel))]
    [Preserve(AllMembers = true)]
    public class SignUpPageViewModel : LoginViewModel
    {
        private string name;
        private string password;
        private string confirmPassword;
        private string token;
        private string code;
        /// <summary>
        /// Starts at 90, the same value the countdown resets to, so every countdown runs 90 ticks.
        /// </summary>
        private int? secondsRemaining = 90;
        /// <summary>
        /// Bound to the terms checkbox; SignUpCommand cannot execute while it is false.
        /// </summary>
        private bool readTerms;

        public SignUpPageViewModel()
        {
            // Any exception, including a network failure, is reported as the name being taken; a
            // successful check leaves ErrorMessage as it was. Unlike the other commands, its
            // can-execute check ignores IsBusy and needs only a non-blank Name.
            this.CheckNameCommand =
                new Command(
                  async () =>
                  {
                      this.IsBusy = true;
                      try
                      {
                          using (var service = new RewardsAPI(new DefaultCredentials())
                          {
                              BaseUri = new Uri(Constants.BaseUri),
                          })
                          {
                              // The result is discarded; only whether the call throws decides the
                              // outcome.
                              await service.IsNameUniqueAsync(this.Name);
                          }
                      }
                      catch (Exception)
                      {
                          this.ErrorMessage = Language.SignupNameOccupied;
                      }
                      finally
                      {
                          this.IsBusy = false;
                      }
                  },
                  () =>
                      !string.IsNullOrWhiteSpace(this.Name));

            this.SendCodeCommand =
                new Command(
                    async () =>
                    {
                        this.IsBusy = true;
                        // The countdown starts before the request and runs to its end whether the
                        // request succeeds or fails.
                        Device.StartTimer(
                            TimeSpan.FromSeconds(1),
                            () =>
                            {
                                // From 90 the ticks give 89, 88 and so on down to 0; at 0 the
                                // value is reset to 90 and returning false stops the timer. If the
                                // value is null, subtracting leaves it null, the comparison is
                                // false, and it is likewise reset and stopped.
                                this.SecondsRemaining -= 1;
                                if (this.SecondsRemaining > 0)
                                {
                                    return true;
                                }

                                this.SecondsRemaining = 90;
                                return false;
                            });
                        try
                        {
                            using (var service = new RewardsAPI(new DefaultCredentials())
                            {
                                BaseUri = new Uri(Constants.BaseUri),
                            })
                            {
                                // The WithHttpMessages variant is used so the raw HTTP response
                                // body can be read.
                                var result = await service.SendRegistrationCodeWithHttpMessagesAsync(
                                                         new RegisterCodeBindingModel { Account = this.Email });
                                // The whole response body, unparsed, becomes the Token that
                                // SignUpCommand sends back with the code.
                                this.Token = await result.Response.Content.ReadAsStringAsync();
                            }
                        }
                        catch (Exception ex)
                        {
                            string statusText;
                            // Only HttpOperationException carries a status code; any other
                            // exception gets the default message.
                            if (ex is Microsoft.Rest.HttpOperationException httpOperationException)
                            {
                                switch (httpOperationException.Response.StatusCode)
                                {
                                    // 400 and 409 each have their own message; every other status
                                    // gets the default.
                                    case HttpStatusCode.BadRequest:
                                        statusText = Language.SignupCode400;
                                        break;
                                    case HttpStatusCode.Conflict:
                                        statusText = Language.SignupCode409;
                                        break;
                                    default:
                                        statusText = Language.SignupCodeDefaultError;
                                        break;
                                }
                            }
                            else
                            {
                                statusText = Language.SignupCodeDefaultError;
                            }

                            this.ErrorMessage = statusText;
                        }
                        finally
                        {
                            this.IsBusy = false;
                        }
                    },
                    () =>
                        !this.IsBusy.GetValueOrDefault(false) && !string.IsNullOrWhiteSpace(this.Email));

            // Needs a Token from an earlier successful SendCodeCommand as well as the Code the
            // user typed.
            this.SignUpCommand =
                new Command(
                    async () =>
                    {
                        this.IsBusy = true;
                        try
                        {
                            using (var service = new RewardsAPI(new DefaultCredentials())
                            {
                                BaseUri = new Uri(Constants.BaseUri),
                            })
                            {
                                // Email is not part of this request; it was sent only with the
                                // code request.
                                await service.RegisterAsync(
                                                 new RegisterBindingModel
                                                 {
                                                     UserName = this.Name,
                                                     Password = this.Password,
                                                     ConfirmPassword = this.ConfirmPassword,
                                                     Token = this.Token,
                                                     Code = this.Code,
                                                 });
                                // Clearing Token makes a later sign-up impossible until a new code
                                // is requested, because the can-execute check needs a non-blank
                                // Token.
                                this.Token = null;
                                this.ErrorMessage = string.Empty;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Same status mapping as for sending the code, but with the sign-up
                            // messages.
                            if (ex is Microsoft.Rest.HttpOperationException httpOperationException)
                            {
                                string statusText;
                                switch (httpOperationException.Response.StatusCode)
                                {
                                    case HttpStatusCode.BadRequest:
                                        statusText = Language.Signup400;
                                        break;
                                    case HttpStatusCode.Conflict:
                                        statusText = Language.Signup409;
                                        break;
                                    default:
                                        statusText = Language.SignupDefaultError;
                                        break;
                                }

                                this.ErrorMessage = statusText;
                            }
                            else
                            {
                                this.ErrorMessage = Language.SignupDefaultError;
                            }
                        }
                        finally
                        {
                            this.IsBusy = false;
                        }
                    },
                    () =>
                        !this.IsBusy.GetValueOrDefault(false) &&
                        this.ReadTerms &&
                        !string.IsNullOrWhiteSpace(this.Email) &&
                        !string.IsNullOrWhiteSpace(this.Token) &&
                        !string.IsNullOrWhiteSpace(this.Code) &&
                        !string.IsNullOrWhiteSpace(this.Name) &&
                        !string.IsNullOrWhiteSpace(this.Password) &&
                        this.ConfirmPassword == this.Password);
        }

        /// <summary>
        /// Remaining seconds of the code countdown, counted down by the timer in SendCodeCommand
        /// and reset to 90 when it ends.
        /// </summary>
        public int? SecondsRemaining
        {
            get => this.secondsRemaining;
            set => this.SetProperty(ref this.secondsRemaining, value);
        }

        /// <summary>
        /// Set from the code request's response body and set to null after a successful
        /// registration.
        /// </summary>
        public string Token
        {
            get => this.token;
            set => this.SetProperty(ref this.token, value);
        }

        /// <summary>
        /// The registration code the user enters after receiving it.
        /// </summary>
        public string Code
        {
            get => this.code;
            set => this.SetProperty(ref this.code, value);
        }

        public bool ReadTerms
        {
            get => this.readTerms;
            set => this.SetProperty(ref this.readTerms, value);
        }

        /// <summary>
        /// CheckNameCommand, SendCodeCommand and SignUpCommand are built in the constructor and
        /// have public setters, so a caller can replace them.
        /// </summary>
        public Command CheckNameCommand { get; set; }

        public Command SendCodeCommand { get; set; }

        public Command SignUpCommand { get; set; }

        public string Name
        {
            get => this.name;
            set
            {
                // Equal values return here before SetProperty, so no change notification is raised
                // for them.
                if (this.name == value)
                {
                    return;
                }

                this.SetProperty(ref this.name, value);
            }
        }

        public string Password
        {
            get => this.password;
            set
            {
                // Same early return as Name: an unchanged password raises no notification.
                if (this.password == value)
                {
                    return;
                }

                this.SetProperty(ref this.password, value);
            }
        }

        public string ConfirmPassword
        {
            get => this.confirmPassword;
            set
            {
                // Same early return; SignUpCommand's check compares this value with Password by
                // exact string equality.
                if (this.confirmPassword == value)
                {
                    return;
                }

                this.SetProperty(ref this.confirmPassword, value);
            }
        }
    }
}
