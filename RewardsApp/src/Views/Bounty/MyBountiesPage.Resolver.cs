/*
 * Gives every bounties page one shared static resolver.
 */
using RewardsApp.Models;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    public partial class MyBountiesPage : ContentPage
    {
        /// <summary>
        /// Read once at type initialization, so every instance shares this reference.
        /// </summary>
        static readonly IDependencyResolver resolver = DependencyResolver.Instance;
    }
}
