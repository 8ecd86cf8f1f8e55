using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RewardsApp.Models;
using RewardsApp.Constants;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;


namespace RewardsApp.Views.Notification
{
    /// <summary>
    /// It represents the e-commerce notification page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class NotificationPage : ContentPage
    {

        /// <summary>
        /// Declares the dependency resolver instance
        /// </summary>
        static readonly IDependencyResolver resolver = DependencyResolver.Instance;


        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationPage"/> class.
        /// </summary>
        public NotificationPage()
        {
            // Builds the controls declared in the page's XAML, which is compiled at build time
            // here, so any code touching named elements such as the list view must run after this
            // call.
            InitializeComponent();
        }

    }

}
