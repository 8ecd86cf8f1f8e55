using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace RewardsApp.Views.Bounty
{
    public partial class MyBountiesPage : ContentPage
    {
    }
}
