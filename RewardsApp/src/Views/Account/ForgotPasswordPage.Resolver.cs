/*
 * Gives the forgot-password page one static resolver, set once at type initialization and shared
 * by every instance.
 */
using Xamarin.Forms;

namespace RewardsApp.Views.Account
{
    public partial class ForgotPasswordPage : ContentPage
    {
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;
    }
}
