/*
 * Navigates from a tapped bounty grid to its detail page through Shell, passing the bound bounty's
 * id in the route's query string.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RewardsApp.Views;
using RewardsApp.ViewModels.Home;

using Xamarin.Essentials;

namespace RewardsApp.Views.Home
{
    public partial class HomePage : ContentPage
    {
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        private async void BountyTapped(object s, EventArgs args)
        {
            // A sender that isn't a Grid, or a Grid not bound to a BountyInfo, yields null, and
            // the tap is ignored.
            var item = (s as Grid)?.BindingContext as Models.BountyInfo;
            if (item == null)
                return;

            // A bounty whose Id is 7 produces the route "DetailPage?id=7".
            await Shell.Current.GoToAsync($"DetailPage?id={item.Id}");
        }

    }
}
