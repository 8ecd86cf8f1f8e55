/*
 * Backs the settings screen: it takes a SettingViewModel from resolver, makes it the binding
 * context, and listens to its PropertyChanged to show error alerts. Each time the page appears, it
 * asks the view model to check the auth ticket and warns only on a network error. The logout,
 * real-name verification and account deletion handlers each load their work into the shared
 * ClickHandler and run it at once through Click with the original sender and arguments. Logout and
 * deletion first check the matching command's CanExecute and ask for confirmation, and deletion
 * also requires device authentication to pass.
 */
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.Views.Account;
using RewardsApp.ViewModels.Setting;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Setting
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor; the binding context and every handler use this same
        /// instance.
        /// </summary>
        public SettingViewModel SettingViewModel { get; }

        public ClickHandler ClickHandler { get; }

        /// <summary>
        /// Settings page
        /// </summary>
        public SettingPage()
        {
            InitializeComponent();

            SettingViewModel = resolver.GetInstance<SettingViewModel>();

            BindingContext = SettingViewModel;

            ClickHandler = new ClickHandler();

            // Only ErrorMessage changes lead to any UI work; see UpdateUI.
            SettingViewModel.PropertyChanged += UpdateUI;
        }

        /// <summary>
        /// Override the hardware back button
        /// </summary>
        /// <returns>Permission</returns>
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button never
            // navigates away from this page.
            return true;
        }

        /// <summary>
        /// Show an alert when the error message of the view model changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void UpdateUI(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // DisplayAlert has to run on the UI thread, so the whole check is marshalled there
            // regardless of which thread raised PropertyChanged.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                if (string.Equals(e.PropertyName, nameof(SettingViewModel.ErrorMessage)))
                {
                    string error = SettingViewModel.ErrorMessage;
                    // A cleared message (null, empty or whitespace) raises no alert, so resetting
                    // the error stays silent.
                    if (!string.IsNullOrWhiteSpace(error))
                    {
                        await DisplayAlert(Language.OperationFailed, error, Language.GotIt);
                    }
                }
            });
        }

        /// <summary>
        /// Check authentication ticket everytime appearing
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Only NetworkError shows an alert; every other AuthResult returns without any UI from
            // this page.
            if (await SettingViewModel.CheckAuthTicket() == AuthResult.NetworkError)
            {
                await DisplayAlert(Language.CheckAuthNetworkErrorTitle, Language.CheckAuthNetworkErrorDesc, Language.GotIt);
            }
        }

        /// <summary>
        /// Handle logout button tap with confirmation and then execute LogoutCommand
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LogoutButtonClicked(object sender, EventArgs e)
        {
            // The action is stored on the shared ClickHandler, and Click is then called straight
            // away with this handler's sender and arguments.
            ClickHandler.SetClickAction(async (s, eventargs) =>
            {
                // When logout cannot run, the user gets an explanatory alert, and the confirmation
                // dialog appears only when the command is executable.
                if (SettingViewModel.LogoutCommand.CanExecute(null))
                {
                    bool logout = await DisplayAlert(Language.LogoutConfirmationTitle, Language.LogoutConfirmationDesc, Language.OKText, Language.CancelText);
                    if (logout)
                    {
                        SettingViewModel.LogoutCommand.Execute(null);
                    }
                }
                else
                {
                    await DisplayAlert(Language.OperationFailed, Language.LogoutCannotExecute, Language.GotIt);
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Handle real name auth button tap and then jump to real name auth page or showing the result of auth
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GotoRealNameAuthPage(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, eventargs) =>
            {
                // NotRequested and Rejected both open the verification page, while Auditing and
                // Passed only report the status. Any other value, null included, matches no case,
                // so the tap does nothing.
                switch (SettingViewModel.RealNameStatus)
                {
                    case "NotRequested":
                    case "Rejected":
                        // The route is the class name, so nameof(RealNameAuthPage) gives
                        // "RealNameAuthPage".
                        await Shell.Current.GoToAsync(nameof(RealNameAuthPage));
                        break;
                    case "Auditing":
                        await DisplayAlert("", Language.RealNameAuditing, Language.GotIt);
                        break;
                    case "Passed":
                        await DisplayAlert("", Language.RealNameAudited, Language.GotIt);
                        break;
                }
            }).Click(sender, e);
        }

        /// <summary>
        /// Handle delete account button tap with comfirmation and authentication
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteAccount(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, eventargs) =>
            {
                if (SettingViewModel.DeleteAccountCommand.CanExecute(null))
                {
                    bool delete = await DisplayAlert(Language.AccountDelete, Language.AccountDeletePrompt, Language.OKText, Language.CancelText); ;

                    if (delete)
                    {
                        // Passing true lets the availability check count a device PIN or passcode
                        // as an alternative, in line with AllowAlternativeAuthentication below. If
                        // neither is available, deletion is refused.
                        if (await CrossFingerprint.Current.IsAvailableAsync(true))
                        {
                            var config = new AuthenticationRequestConfiguration(Language.BiometricAuthTitle, Language.BiometricAuthDesc)
                            {
                                AllowAlternativeAuthentication = true,
                                FallbackTitle = Language.BiometricAuthFallbackTitle
                            };

                            var result = await CrossFingerprint.Current.AuthenticateAsync(config, CancellationToken.None);
                            // A false result covers both cancelling and failing; in either case
                            // the account is left untouched and the cancelled message is shown.
                            if (result.Authenticated)
                            {
                                // Deletion runs only after CanExecute, the confirmation and the
                                // authentication have all passed.
                                SettingViewModel.DeleteAccountCommand.Execute(null);
                            }
                            else
                            {
                                await DisplayAlert(Language.OperationFailed, Language.BiometricAuthCancelledDesc, Language.GotIt);
                            }
                        }
                        else
                        {
                            await DisplayAlert(Language.OperationFailed, Language.BiometricAuthFailedDesc, Language.GotIt);
                        }
                    }
                }
                else
                {
                    await DisplayAlert(Language.OperationFailed, Language.AccountDeleteCannotExecute, Language.GotIt);
                }
            }).Click(sender, e);
        }
    }
}
