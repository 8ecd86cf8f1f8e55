using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RewardsApp.Models;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;


namespace RewardsApp.Views.Notification
{
    /// <summary>
    /// It represents the notification page.
    /// </summary>
    public partial class NotificationPage : ContentPage
    {

        /// <summary>
        /// Declares the dependency resolver instance
        /// </summary>
        static readonly IDependencyResolver resolver = DependencyResolver.Instance;

    }

}
