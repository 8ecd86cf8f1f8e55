/*
 * Lets a signed-in user change their user name, with the page acting as a thin shell over a
 * ChangeUserNameViewModel that serves as both binding context and source of results. On appearing,
 * the page checks the session first. If there is no session or the refresh fails, it alerts and
 * leaves the page; on a network error it alerts but stays. The button runs the view model's
 * SubmitCommand. The page learns the outcome only through a later ErrorMessage property change,
 * which UpdateUI turns into a success or failure alert.
 */
namespace RewardsApp.Views.Account
{
    using System;
    using System.ComponentModel;
    using RewardsApp.Models;
    using RewardsApp.Resources;
    using RewardsApp.ViewModels.Account;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeUserNamePage : ContentPage
    {
        /// <summary>
        /// Shared by every instance of the page, so each page resolves its view model from the same
        /// resolver.
        /// </summary>
        static readonly IDependencyResolver resolver = DependencyResolver.Instance;

        public ChangeUserNameViewModel ChangeUserNameViewModel { get; }

        public ChangeUserNamePage()
        {
            InitializeComponent();
            // The same instance is bound to the XAML and subscribed to below, so the form fields
            // and UpdateUI see one shared state.
            ChangeUserNameViewModel = resolver.GetInstance<ChangeUserNameViewModel>();
            BindingContext = ChangeUserNameViewModel;
            changeButton.Clicked += new ClickHandler(ChangeUserNameButtonClicked).Click;
            // Execute returns nothing useful, so this subscription is the only way the page hears
            // whether the change worked.
            ChangeUserNameViewModel.PropertyChanged += UpdateUI;
        }

        /// <summary>
        /// The session check fills UserName and AccessToken, which the command needs.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            switch (await ChangeUserNameViewModel.CheckAuthTicket())
            {
                case AuthResult.NoAuth:
                    await DisplayAlert(
                        Language.CheckAuthNoAuthTitle,
                        Language.CheckAuthNoAuthDesc,
                        Language.GotIt);
                    // Navigates back to the previous page, since the change cannot proceed without
                    // a session.
                    await Shell.Current.GoToAsync("..");

                    break;
                case AuthResult.RefreshFailed:
                    await DisplayAlert(
                        Language.CheckAuthRefreshFailedTitle,
                        Language.CheckAuthRefreshFailedDesc,
                        Language.GotIt);
                    await Shell.Current.GoToAsync("..");

                    break;
                // Only this case keeps the user on the page; any result not listed here falls out
                // of the switch with no action.
                case AuthResult.NetworkError:
                    await DisplayAlert(
                        Language.CheckAuthNetworkErrorTitle,
                        Language.CheckAuthNetworkErrorDesc,
                        Language.GotIt);

                    break;
            }
        }

        /// <summary>
        /// An empty ErrorMessage is the success of the change; any other text is its failure.
        /// </summary>
        private void UpdateUI(object sender, PropertyChangedEventArgs e)
        {
            // DisplayAlert and Shell navigation run on the main thread, whichever thread raised
            // the change.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Changes to every other property are ignored, so editing the form fields never
                // triggers an alert.
                if (String.Equals(e.PropertyName, "ErrorMessage"))
                {
                    var errorMsg = ChangeUserNameViewModel.ErrorMessage;

                    if (String.IsNullOrEmpty(errorMsg))
                    {
                        await DisplayAlert(
                            Language.OperationSucceeded,
                            Language.ChangeUserNameSucceeded,
                            Language.GotIt);

                        await Shell.Current.GoToAsync("..");
                    }
                    else
                    {
                        await DisplayAlert(
                            Language.OperationFailed,
                            errorMsg,
                            Language.GotIt);
                    }
                }
            });
        }

        private async void ChangeUserNameButtonClicked(object sender, EventArgs e)
        {
            // If CanExecute is false, the user gets an explanation instead of a click that
            // silently does nothing.
            if (ChangeUserNameViewModel.SubmitCommand.CanExecute(null))
            {
                ChangeUserNameViewModel.SubmitCommand.Execute(null);
            }
            else
            {
                await DisplayAlert(
                    Language.OperationFailed,
                    Language.ChangeNameDisabled,
                    Language.GotIt);
            }
        }
    }
}
