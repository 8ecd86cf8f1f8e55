using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublishPage : ContentPage
    {
        public PublishPage()
        {
            // Loads the compiled XAML; the banner and translated labels exist only after this.
            InitializeComponent();
        }
    }
}
