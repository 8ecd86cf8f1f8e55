using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Trade
{
    /// <summary>
    /// One message of the private chat list. Its styles and converters are the chat page's
    /// resources, so they are handed in before the XAML is loaded.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class PrivateChatMessageView : ContentView
    {
        public PrivateChatMessageView(ResourceDictionary resources)
        {
            Resources = resources;
            InitializeComponent();
        }
    }
}
