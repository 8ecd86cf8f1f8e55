/*
 * Builds the About screen from compiled XAML and binds it to a view model taken from the shared
 * dependency resolver when the page is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RewardsApp.Views.About;
using RewardsApp.Resources;
using RewardsApp.ViewModels.About;

namespace RewardsApp.Views.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutViewModel AboutViewModel { get; }
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        public AboutPage()
        {
            InitializeComponent();
            AboutViewModel = resolver.GetInstance<AboutViewModel>();
            // The XAML bindings read their values from the resolved AboutViewModel once it becomes
            // the binding context.
            BindingContext = AboutViewModel;


        }
    }
}
