/*
 * Shows the user's published and accepted bounties, and checks sign-in each time the page appears.
 * Both tabs are bound to one view model instance from the resolver. The bounty list only loads
 * after the auth check passes; any other auth result shows an alert instead. Each tap handler
 * hands its navigation to the shared ClickHandler through SetClickAction and then runs it at once
 * with Click.
 */
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.ViewModels.Bounty;
using RewardsApp.Views.Search;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace RewardsApp.Views.Bounty
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class MyBountiesPage : ContentPage
    {
        public MyBountiesViewModel MyBountiesViewModel { get; }
        public ClickHandler ClickHandler { get; }
        public MyBountiesPage()
        {
            InitializeComponent();
            MyBountiesViewModel = resolver.GetInstance<MyBountiesViewModel>();
            // Both tabs share the same view model, so state loaded for one tab is visible to the
            // other.
            publishedTab.BindingContext = MyBountiesViewModel;
            acceptedTab.BindingContext = MyBountiesViewModel;
            ClickHandler = new ClickHandler();
        }

        /// <summary>
        /// Returning true handles the hardware back press, so it never pops this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so the list reloads each time the page comes back into
            // view.
            var authRes = await MyBountiesViewModel.CheckAuthTicket();
            switch (authRes)
            {
                case AuthResult.NoAuth:
                    // With two buttons, DisplayAlert returns true only when Login is chosen;
                    // choosing GotIt leaves the user here.
                    if (await DisplayAlert(Language.CheckAuthNoAuthTitle, Language.CheckAuthNoAuthDesc, Language.Login, Language.GotIt))
                    {
                        await Shell.Current.GoToAsync("SignInPage");
                    }
                    break;
                case AuthResult.RefreshFailed:
                    if (await DisplayAlert(Language.CheckAuthRefreshFailedTitle, Language.CheckAuthRefreshFailedDesc, Language.Login, Language.GotIt))
                    {
                        await Shell.Current.GoToAsync("SignInPage");
                    }
                    break;
                case AuthResult.NetworkError:
                    await DisplayAlert(Language.CheckAuthNetworkErrorTitle, Language.CheckAuthNetworkErrorDesc, Language.GotIt);
                    break;
                default:
                    // Only this default branch loads data; the three failure cases skip it.
                    MyBountiesViewModel.MyBountiesCommmand.Execute(null);
                    break;
            }
        }

        void NavigateDetail(object sender, ItemTappedEventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                var arg = ev as ItemTappedEventArgs;
                // Taps on non-record rows are ignored.
                if (arg != null && arg.ItemData != null && arg.ItemType == ItemType.Record)
                {
                    object detail = arg.ItemData;
                    // Items need a public Id property holding a Guid, which is sent as the id
                    // query value of the detail route.
                    Guid id = (Guid)detail.GetType().GetProperty("Id").GetValue(detail);
                    await Shell.Current.GoToAsync($"{nameof(DetailPage)}?id={id}");
                }

            }).Click(sender, e);
        }
        void GotoPublishPage(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                await Shell.Current.GoToAsync($"{nameof(PublishPage)}");
            }).Click(sender, e);
        }
        void GotoSearchPage(object sender, EventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                await Shell.Current.GoToAsync($"{nameof(SearchPage)}");
            }).Click(sender, e);
        }
    }
}
