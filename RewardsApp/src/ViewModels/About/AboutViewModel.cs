/*
 * View model for an about screen that exposes one image, loaded from the file about.png, and holds
 * no other state.
 */
namespace RewardsApp.ViewModels.About
{
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class AboutViewModel : BaseViewModel, ISharedViewModel
    {
        public AboutViewModel()
        {
        }

        public ImageSource AboutImage => ImageSource.FromFile("about.png");
    }
}
