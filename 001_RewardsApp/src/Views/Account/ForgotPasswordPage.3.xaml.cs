using RewardsApp.Controls;
using RewardsApp.Services.Authentication;
using RewardsApp.Services.User;
using RewardsApp.Shared;
using Plugin.Fingerprint;
using RewardsApp.ViewModels;
using RewardsApp.Views.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;

namespace RewardsApp.Views.Account
{
    [PreserveAttribute(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        /// <summary>
        /// Resolved once per type and shared by every instance of this page, so all pages use the
        /// same resolver.
        /// </summary>
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;
        public ForgotPasswordPage()
        {
            // Must run first in the constructor; controls declared in the XAML are null until it
            // has loaded them.
            InitializeComponent();
        }
    }
}
