/*
 * Shared base for the email-change and forgot-password view models: it holds the Email value their
 * commands send and check.
 */
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Account
{
    [Preserve(AllMembers = true)]
    public class LoginViewModel : BaseViewModel
    {
        private string email;

        public string Email
        {
            get => email;

            set => SetProperty(ref email, value);
        }

        private bool? isInvalidEmail;

        public bool? IsInvalidEmail
        {
            get => isInvalidEmail;

            set => SetProperty(ref isInvalidEmail, value);
        }
    }
}
