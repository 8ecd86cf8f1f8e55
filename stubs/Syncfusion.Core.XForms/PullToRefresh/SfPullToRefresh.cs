// Stand-in for Syncfusion's Xamarin.Forms SfPullToRefresh control (Syncfusion.SfPullToRefresh.XForms),
// written for the RewardsApp project; not Syncfusion's code.
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    /// <summary>
    /// A pull-to-refresh host: shows its content as a ContentView does.
    /// </summary>
    public class SfPullToRefresh : ContentView
    {
    }
}
