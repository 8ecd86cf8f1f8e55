/*
 * Shows the help screen by building the compiled XAML layout, then resolving a HelpViewModel from
 * the shared resolver and binding the page to it.
 */
using RewardsApp.ViewModels.Help;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Help
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : ContentPage
    {

        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        public HelpViewModel HelpViewModel { get;}

        public HelpPage()
        {
            InitializeComponent();

            HelpViewModel = resolver.GetInstance<HelpViewModel>();
            // This is set after InitializeComponent, so the bindings declared in the XAML resolve
            // against the view model.
            BindingContext = HelpViewModel;
        }

    }
}
