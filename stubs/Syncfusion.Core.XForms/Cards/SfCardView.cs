// Stand-in for Syncfusion's Xamarin.Forms SfCardView control (namespace Syncfusion.XForms.Cards),
// written for the RewardsApp project; not Syncfusion's code.
using Xamarin.Forms;

namespace Syncfusion.XForms.Cards
{
    /// <summary>
    /// A card: shows its content as a ContentView does.
    /// </summary>
    public class SfCardView : ContentView
    {
    }
}
