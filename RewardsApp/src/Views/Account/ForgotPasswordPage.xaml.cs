/*
 * Runs the forgot-password screen: two buttons trigger view-model commands, and the page answers
 * changes to the view model's ErrorMessage with alerts. Sending a code and resetting the password
 * each check CanExecute first, and show a failure alert instead of running when it returns false.
 * Each ErrorMessage change is handled on the main thread. An empty or null value counts as success
 * and navigates back.
 */
using RewardsApp.ViewModels.Account;
using Syncfusion.XForms.Buttons;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class ForgotPasswordPage : ContentPage
    {
        #region Properties
        public ForgotPasswordViewModel ForgotPasswordViewModel { get; }
        #endregion

        #region Constructor
        public ForgotPasswordPage()
        {
            InitializeComponent();

            // The view model is resolved before it becomes BindingContext, so the XAML bindings
            // and the PropertyChanged subscription below share one instance.
            ForgotPasswordViewModel = resolver.GetInstance<ForgotPasswordViewModel>();
            BindingContext = ForgotPasswordViewModel;

            sendCodeButton.Clicked += new ClickHandler(SendCodeBtnClicked).Click;
            setupNewPasswordButton.Clicked += new ClickHandler(ResetPasswordBtnClicked).Click;
            ForgotPasswordViewModel.PropertyChanged += UpdateUI;
        }
        #endregion

        #region Methods
        private void UpdateUI(object sender, PropertyChangedEventArgs e)
        {
            // Alerts and navigation are sent to the main thread. Because the lambda is async,
            // UpdateUI returns before the user dismisses any alert.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Only ErrorMessage changes are acted on. Every other property change is ignored.
                if (string.Equals(e.PropertyName, nameof(ForgotPasswordViewModel.ErrorMessage)))
                {
                    string errorMsg = ForgotPasswordViewModel.ErrorMessage;
                    // reset password succeeded
                    if (string.IsNullOrEmpty(errorMsg))
                    {
                        await this.DisplayAlert(RewardsApp.Resources.Language.OperationSucceeded, RewardsApp.Resources.Language.ResetPasswordSuccessMsg, RewardsApp.Resources.Language.GotIt);
                        // ".." moves back one level in Shell navigation. This happens only after
                        // the success alert is dismissed.
                        await Shell.Current.GoToAsync(state: "..");
                    }
                    else // reset password failed
                        await this.DisplayAlert(RewardsApp.Resources.Language.OperationFailed, errorMsg, RewardsApp.Resources.Language.GotIt);
                }
            });
        }

        private async void SendCodeBtnClicked(object sender, EventArgs e)
        {
            if (ForgotPasswordViewModel.SendForgotPasswordCodeCommand.CanExecute(null))
            {
                // The command is started without awaiting a result. Success or failure reaches the
                // page only through ErrorMessage changes handled by UpdateUI.
                ForgotPasswordViewModel.SendForgotPasswordCodeCommand.Execute(null);
            }
            else
            {
                // can't send forgot password code error msg
                await this.DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.ResetPasswordCodeError, RewardsApp.Resources.Language.GotIt);
            }
        }

        private async void ResetPasswordBtnClicked(object sender, EventArgs e)
        {
            if (ForgotPasswordViewModel.ResetPasswordCommand.CanExecute(null))
            {
                // As with sending the code, the outcome is reported only through ErrorMessage,
                // never returned here.
                ForgotPasswordViewModel.ResetPasswordCommand.Execute(null);
            }
            else
            {
                // can't reset password error msg
                await this.DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.ResetPasswordDisabled, RewardsApp.Resources.Language.GotIt);
            }
        }
        #endregion
    }
}
