/*
 * Gives every sign-in page instance one shared dependency resolver.
 */
namespace RewardsApp.Views.Account
{
    using Xamarin.Forms;

    public partial class SignInPage : ContentPage
    {
        /// <summary>
        /// Static readonly, so it is read once per type and never reassigned.
        /// </summary>
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;
    }
}
