/*
 * Holds shared sign-in state as change-notifying properties and restores it from a saved auth
 * ticket. Every property setter goes through SetProperty, which stores the value and raises
 * PropertyChanged through OnPropertyChanged. CheckAuthTicket first clears the session properties,
 * then reads the "AuthTicket" preference. If the ticket has not expired, it copies the ticket into
 * the properties. Otherwise it calls the refresh endpoint, saves the new ticket, and reports the
 * outcome as an AuthResult.
 */
using Newtonsoft.Json;
using RewardsApp.Models;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels
{
    /// <summary>
    /// The base class for all other view models, which corresponds to the MVVM architecture. 
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BaseViewModel : INotifyPropertyChanged
    {
        private bool? isBusy = false;

        /// <summary>
        /// Indicates that whether the page is busy.
        /// </summary>
        public bool? IsBusy
        {
            get { return isBusy; }
            set
            {
                SetProperty(ref isBusy, value);
            }
        }

        private string errorMessage;

        /// <summary>
        /// The error message of the object which implements BaseViewModel.
        /// </summary>
        public string ErrorMessage
        {
            get => errorMessage;
            set => SetProperty(ref errorMessage, value);
        }

        private string userId;

        /// <summary>
        /// The user ID of the object which implements BaseViewModel.
        /// </summary>
        public string UserId
        {
            get => userId;
            set => SetProperty(ref userId, value);
        }

        private string userName;

        /// <summary>
        /// The user name of the object which implements BaseViewModel.
        /// </summary>
        public string UserName
        {
            get => userName;
            set => SetProperty(ref userName, value);
        }

        private string accessToken;

        /// <summary>
        /// The access token of the object which implements BaseViewModel.
        /// </summary>
        public string AccessToken
        {
            get => accessToken;
            set => SetProperty(ref accessToken, value);
        }

        private string refreshToken;

        /// <summary>
        /// The refresh token of the object which implements BaseViewModel.
        /// </summary>
        public string RefreshToken
        {
            get => refreshToken;
            set => SetProperty(ref refreshToken, value);
        }

        private bool? isEmployee = false;

        /// <summary>
        /// Indicates whether the user is an employee.
        /// </summary>
        public bool? IsEmployee
        {
            get { return isEmployee; }
            set
            {
                SetProperty(ref isEmployee, value);
            }
        }

        private string realNameStatus;

        /// <summary>
        /// The status of the user's real-name authentication.
        /// </summary>
        public string RealNameStatus
        {
            get { return realNameStatus; }
            set
            {
                SetProperty(ref realNameStatus, value);
            }
        }

        /// <summary>
        /// Raise PropertyChanged event when property changes.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            // Equal values are skipped using EqualityComparer<T>.Default, so setting UserName to
            // the same string raises no event. ErrorMessage is exempt and always notifies, so
            // assigning the same error text twice still reaches bindings.
            if (propertyName != nameof(ErrorMessage) && EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // The callback runs after the backing field is updated but before PropertyChanged
            // fires, so it already sees the new value.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// A event to raise PropertyChangedEventHandler event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raise PropertyChanged event.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The delegate is copied to a local first, so a handler unsubscribing between the null
            // check and the call cannot cause a null invocation.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public async Task<AuthResult> CheckAuthTicket()
        {
            // All session values are cleared before the ticket is read. On NoAuth, RefreshFailed
            // or a failed network call, the properties are left empty rather than showing a
            // previous user.
            UserId = null;
            UserName = null;
            RefreshToken = null;
            IsEmployee = false;
            RealNameStatus = null;
            AccessToken = null;
            // A missing key yields string.Empty, which the next check treats as "not signed in".
            string strAuthTicket = Preferences.Get("AuthTicket", string.Empty);
            if (string.IsNullOrEmpty(strAuthTicket))
                return AuthResult.NoAuth;
            AuthTicket authTicket = JsonConvert.DeserializeObject<AuthTicket>(strAuthTicket);

            // ExpiresDateUtc is stored as a string and parsed with its offset, then compared in
            // UTC. This call sits outside the try, so a parse failure propagates to the caller
            // instead of becoming NetworkError.
            if (DateTimeOffset.Parse(authTicket.ExpiresDateUtc).UtcDateTime > DateTime.UtcNow)
            {
                UserId = authTicket.UserId;
                UserName = authTicket.UserName;
                RefreshToken = authTicket.RefreshToken;
                IsEmployee = authTicket.IsEmployee;
                AccessToken = authTicket.Token;
                RealNameStatus = authTicket.RealNameStatus;
                return AuthResult.Normal;
            }
            try
            {
                // IsBusy is set inside the try so the finally block resets it on every exit path.
                IsBusy = true;
                // The client is disposed by the using block once the refresh call and the save are
                // done.
                using (var service = new RewardsAPI(new DefaultCredentials()) { BaseUri = new Uri(Constants.BaseUri) })
                {
                    // Both the expired access token and the refresh token from the stored ticket
                    // are sent.
                    AuthTransferModel authResponse = await service.RefreshTokenAsync(new RefreshTokenBindingModel { RefreshToken = authTicket.RefreshToken, AccessToken = authTicket.Token });
                    UserId = authResponse.UserId;
                    UserName = authResponse.UserName;
                    RefreshToken = authResponse.RefreshToken;
                    IsEmployee = authResponse.IsEmployee;
                    RealNameStatus = authResponse.RealNameStatus;
                    AccessToken = authResponse.Token;
                    // The refreshed ticket is saved with its new expiry, so later calls take the
                    // fast path until that time passes.
                    Preferences.Set("AuthTicket", JsonConvert.SerializeObject(new AuthTicket()
                    {
                        Token = authResponse.Token,
                        RefreshToken = authResponse.RefreshToken,
                        UserId = authResponse.UserId,
                        UserName = authResponse.UserName,
                        IsEmployee = authResponse.IsEmployee,
                        RealNameStatus = authResponse.RealNameStatus,
                        IssuedDateUtc = authResponse.IssuedDateUtc,
                        ExpiresDateUtc = authResponse.ExpiresDateUtc
                    }));
                    return AuthResult.RefreshSucceeded;
                }
            }
            catch (Microsoft.Rest.HttpOperationException)
            {
                // An HTTP error response means the refresh was rejected. The stored ticket is
                // deleted, so the next call returns NoAuth without contacting the server.
                Preferences.Remove("AuthTicket");
                return AuthResult.RefreshFailed;
            }
            catch (Exception)
            {
                // Any other failure, such as no connection, keeps the stored ticket, so a later
                // call can try the refresh again.
                return AuthResult.NetworkError;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
