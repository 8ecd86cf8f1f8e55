using Plugin.Fingerprint;
using RewardsApp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivateChatPage : ContentPage
    {
        /// <summary>
        /// Layout and bindings are in the XAML; ChatterName, ChatTime and ChatContent come from the
        /// BindingContext.
        /// </summary>
        public PrivateChatPage()
        {
            // Builds the XAML tree; StaticResource styles and converters must already be in
            // application resources.
            InitializeComponent();
        }
    }
}
