using RewardsApp.ViewModels.Account;
using RewardsApp.Services;
using Xamarin.Forms;

namespace RewardsApp.Views.Account
{
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage ()
        {
            InitializeComponent();
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing();

            // Initialize runs on every appearance, not only the first, and is skipped when no
            // ForgotPasswordViewModel is bound.
            if (BindingContext is ForgotPasswordViewModel viewModel) {
                viewModel.Initialize();
            }
        }

        private async void setupNewPasswordButton_Clicked (System.Object sender, System.EventArgs e)
        {
            await NavigationService.NavigateToAsync("//LoginPage");
        }

        private void SendCodeBtnClicked (object sender, System.EventArgs e)
        {
            if (BindingContext is ForgotPasswordViewModel viewModel) {
                // Resend reuses the send-code command; the XAML enables this button only while not
                // busy and after the countdown stops.
                viewModel.SendCodeCommand.Execute(null);
            }
        }
    }
}
