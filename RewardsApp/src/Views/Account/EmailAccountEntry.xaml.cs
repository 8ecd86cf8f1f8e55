/*
 * Code-behind for a XAML-defined view; the constructor only loads the build-time compiled markup.
 */
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Account
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailAccountEntry
    {
        public EmailAccountEntry()
        {
            // Creates the controls declared in XAML, so code using them must run after this call.
            InitializeComponent();
        }
    }
}
