/*
 * Gives the chat page a shared resolver reference, and Preserve keeps its members from being
 * removed by the linker.
 */
using RewardsApp.ViewModels.Trade;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Trade
{
    [Preserve(AllMembers = true)]
    public partial class PrivateChatPage : ContentPage
    {        
        /// <summary>
        /// Read once when the type initializes and shared by every page instance.
        /// </summary>
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;
    }
}
