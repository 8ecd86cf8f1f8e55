/*
 * Supplies the help page image, loaded from the bundled file help.png, for binding.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Help
{
    [Preserve(AllMembers = true)]
    public class HelpViewModel : ISharedViewModel
    {
        public ImageSource HelpPageImage => ImageSource.FromFile("help.png");
    }
}
