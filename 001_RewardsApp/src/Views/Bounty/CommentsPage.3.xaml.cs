using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RewardsApp.Services;
using RewardsApp.Views.Utils;
using RewardsApp.Extensions;

namespace RewardsApp.Views.Bounty
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentsPage : ContentPage
    {
        /// <summary>
        /// Static, so all page instances share the resolver read once at type initialization.
        /// </summary>
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        public CommentsPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
