/*
 * Keeps one static dependency resolver, read once from DependencyResolver.Instance and shared by
 * every comments page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    public partial class CommentsPage : ContentPage
    {
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;
    }
}
