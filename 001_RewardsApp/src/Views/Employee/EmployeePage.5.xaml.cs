using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using RewardsApp.LocalViewModels;
using RewardsApp.Services;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Essentials;

namespace RewardsApp.Views.Employee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class EmployeePage : ContentPage
    {
        /// <summary>
        /// Preserve keeps these members from being stripped by the linker.
        /// </summary>
        public EmployeePage()
        {
            InitializeComponent();
            // The view model is set after InitializeComponent, so the bindings resolve against it
            // once it is assigned; each page gets its own instance.
            this.BindingContext = new LocalViewModels.EmployeeViewModel();
        }
    }
}
