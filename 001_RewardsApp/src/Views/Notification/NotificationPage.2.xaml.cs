using RewardsApp.Models;
using RewardsApp.Resources;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Notification
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage : ContentPage
    {

        public NotificationPage()
        {
            if (App.AppType == AppType.QUAMEREL)
            {
                Resources["Link"] = Reward.RewardColor.WithAlpha(0.8);
            }
            InitializeComponent();
        }

        void GotoBountyDetail(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // Index DisplayItems rather than the bound source, because ItemIndex counts displayed
            // rows; rows that are not a Notification cast to null and are ignored.
            var selVar = notificationList.DataSource.DisplayItems[e.ItemIndex] as Models.Notification;
            if (selVar == null) return;
            ((Models.Notification)selVar).IsRead = true;
            // IsRead is set before sending, so subscribers to LoadNotification already see the
            // item as read.
            MessagingCenter.Send((object)this, "LoadNotification", selVar);
        }

    }
}
