using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();

            // Pushed pages: each route is the name the code navigates to.
        }
    }
}
