/*
 * Hosts the change-password screen: it resolves a ChangePasswordViewModel, binds to it, and gates
 * the view model's SubmitCommand behind a device biometric or passcode check when the button is
 * clicked. When the page appears, it checks the stored auth ticket and may send the user back a
 * page. The view model reports the outcome only through its ErrorMessage property, which UpdateUI
 * watches to show success or failure.
 */
namespace RewardsApp.Views.Account
{
    using System;
    using System.ComponentModel;
    using Plugin.Fingerprint;
    using Plugin.Fingerprint.Abstractions;
    using RewardsApp.Models;
    using RewardsApp.Resources;
    using RewardsApp.ViewModels.Account;
    using Syncfusion.XForms.Buttons;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        /// <summary>
        /// Static, so every instance of this page shares the same resolver.
        /// </summary>
        static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        public ChangePasswordViewModel ChangePasswordViewModel { get; }

        public ChangePasswordPage()
        {
            InitializeComponent();
            // The view model must exist before it becomes the BindingContext and before the
            // handlers below reference it.
            ChangePasswordViewModel = resolver.GetInstance<ChangePasswordViewModel>();
            BindingContext = ChangePasswordViewModel;
            changeButton.Clicked += new ClickHandler(ChangePasswordButtonClicked).Click;
            ChangePasswordViewModel.PropertyChanged += UpdateUI;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The switch has no default, so any other result leaves the page open and shows no
            // alert.
            switch (await ChangePasswordViewModel.CheckAuthTicket())
            {
                case AuthResult.NoAuth:
                    await DisplayAlert(
                        Language.CheckAuthNoAuthTitle,
                        Language.CheckAuthNoAuthDesc,
                        Language.GotIt);
                    // ".." pops back to the previous page in the Shell navigation stack, because
                    // the user cannot change a password without a valid session.
                    await Shell.Current.GoToAsync("..");

                    break;
                case AuthResult.RefreshFailed:
                    await DisplayAlert(
                        Language.CheckAuthRefreshFailedTitle,
                        Language.CheckAuthRefreshFailedDesc,
                        Language.GotIt);
                    await Shell.Current.GoToAsync("..");

                    break;
                // A network error shows an alert but does not navigate away, so the user stays on
                // the page.
                case AuthResult.NetworkError:
                    await DisplayAlert(
                        Language.CheckAuthNetworkErrorTitle,
                        Language.CheckAuthNetworkErrorDesc,
                        Language.GotIt);

                    break;
            }
        }

        private void UpdateUI(object sender, PropertyChangedEventArgs e)
        {
            // Marshalled to the main thread because alerts and navigation are UI operations, while
            // PropertyChanged can be raised from whatever thread the view model runs on.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (String.Equals(e.PropertyName, "ErrorMessage"))
                {
                    var errorMsg = ChangePasswordViewModel.ErrorMessage;

                    // A null or empty ErrorMessage after a change is treated as success. For
                    // example, a submit that clears the message shows the success alert and
                    // returns, while "Wrong password" is shown as a failure and keeps the page
                    // open.
                    if (String.IsNullOrEmpty(errorMsg))
                    {
                        await DisplayAlert(
                            Language.OperationSucceeded,
                            Language.ChangePasswordSucceeded,
                            Language.GotIt);

                        await Shell.Current.GoToAsync("..");
                    }
                    else
                    {
                        await DisplayAlert(
                            Language.OperationFailed,
                            errorMsg,
                            Language.GotIt);
                    }
                }
            });
        }

        private async void ChangePasswordButtonClicked(object sender, EventArgs e)
        {
            if (ChangePasswordViewModel.SubmitCommand.CanExecute(null))
            {
                // Passing true also counts PIN, pattern or passcode as available authentication,
                // which matches AllowAlternativeAuthentication below.
                if (await CrossFingerprint.Current.IsAvailableAsync(true))
                {
                    var result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration(
                        Language.BiometricAuthTitle,
                        Language.BiometricAuthDesc)
                    {
                        AllowAlternativeAuthentication = true,
                        FallbackTitle = Language.BiometricAuthFallbackTitle
                    });

                    if (result.Authenticated)
                    {
                        // Submit runs only after authentication succeeds. Its result comes back
                        // asynchronously through ErrorMessage and UpdateUI, not from this call.
                        ChangePasswordViewModel.SubmitCommand.Execute(null);
                    }
                    else
                    {
                        // Reached when the user cancels, or when the biometric or alternative
                        // check fails.
                        await DisplayAlert(
                            Language.OperationFailed,
                            Language.BiometricAuthCancelledDesc,
                            Language.GotIt);
                    }
                }
                else
                {
                    await DisplayAlert(
                        Language.OperationFailed,
                        Language.BiometricAuthFailedDesc,
                        Language.GotIt);
                }
            }
            else
            {
                DisplayAlert(
                    Language.OperationFailed,
                    Language.ChangePasswordDisabled,
                    Language.GotIt);
            }
        }
    }
}
