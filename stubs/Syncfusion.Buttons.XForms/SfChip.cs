// Stand-in for Syncfusion's Xamarin.Forms SfChip control (Syncfusion.Buttons.XForms), written for
// the RewardsApp project; not Syncfusion's code.
namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// A small button-like badge; behaves as an <see cref="SfButton"/>.
    /// </summary>
    public class SfChip : SfButton
    {
    }
}
