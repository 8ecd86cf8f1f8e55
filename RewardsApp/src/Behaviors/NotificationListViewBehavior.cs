using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Behaviors
{
    /// <summary>
    /// The behaviour of the notification list. The server sends the notifications newest first
    /// and the live ones are inserted at the top, so the list keeps the order it is given.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class NotificationListViewBehavior : Behavior<SfListView>
    {
    }
}
