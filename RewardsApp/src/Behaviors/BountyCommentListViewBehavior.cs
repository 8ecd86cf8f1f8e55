using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Behaviors
{
    /// <summary>
    /// The behaviour of the comment and chat lists. Their data sources sort the newest entry
    /// first, so it shows at the top without scrolling.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BountyCommentListViewBehavior : Behavior<SfListView>
    {
    }
}
