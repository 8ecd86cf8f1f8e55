namespace RewardsApp.Views.Account
{
    using System.Composition.Hosting;
    using RewardsApp.AppServices.ViewServices;
    using RewardsApp.ViewModels;
    using RewardsApp.ViewModels.Account;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Essentials;
    using static RewardsApp.AppServices.ViewServices.SnackbarService;

    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPage : ContentPage
    {
        /// <summary>
        /// The resolver is read once when the class is first used and is shared by every instance
        /// of this page.
        /// </summary>
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;
    }
}
