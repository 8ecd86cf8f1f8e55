using RewardsApp.ViewModels.Trade;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Trade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class PrivateChatPage : ContentPage
    {        
        /// <summary>
        /// Static, so every instance of this page shares one resolver.
        /// </summary>
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::RewardsApp.Views.Trade.PrivateChatPage));
            // This must run after the layout is loaded, because the "ListView" name is only
            // registered in the page's name scope while the layout is being built.
            ListView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>((global::Xamarin.Forms.Element)this, "ListView");
        }
    }
}
