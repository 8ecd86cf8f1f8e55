/*
 * A Xamarin.Forms page that sends a real-name verification request with images the user picks.
 * When the page appears, it asks the view model to check the auth ticket. For NoAuth and
 * RefreshFailed it shows an alert and navigates back; for NetworkError it only shows an alert.
 * Each picked image is copied into memory and added to ViewModel.Images, both as a display source
 * and as base64 content. The page treats each change of the view model's ErrorMessage as the
 * request outcome.
 */
using RewardsApp.Controls;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.ViewModels;
using RewardsApp.ViewModels.Account;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class RealNameAuthPage : ContentPage
    {
        /// <summary>
        /// One instance is shared by both button handlers, and each handler sets its own action on
        /// it just before calling Click.
        /// </summary>
        readonly ClickHandler clickHandler;

        public RealNameAuthViewModel ViewModel { get; }
        public RealNameAuthPage()
        {
            InitializeComponent();

            ViewModel = resolver.GetInstance<RealNameAuthViewModel>();
            clickHandler = new ClickHandler();
            ViewModel.PropertyChanged += UpdateUI;

            BindingContext = ViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Any AuthResult value not listed here shows no alert and leaves the page open.
            switch (await ViewModel.CheckAuthTicket())
            {
                case AuthResult.NoAuth:
                    await DisplayAlert(Language.CheckAuthNoAuthTitle, Language.CheckAuthNoAuthDesc, Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                case AuthResult.RefreshFailed:
                    await DisplayAlert(Language.CheckAuthRefreshFailedTitle, Language.CheckAuthRefreshFailedDesc, Language.GotIt);
                    await Shell.Current.GoToAsync("..");
                    break;
                case AuthResult.NetworkError:
                    await DisplayAlert(Language.CheckAuthNetworkErrorTitle, Language.CheckAuthNetworkErrorDesc, Language.GotIt);
                    // No navigation happens here, so the user stays on the page and can retry.
                    break;
            }
        }

        void UpdateUI(object sender, PropertyChangedEventArgs e)
        {
            // The alerts and navigation run on the main thread, because PropertyChanged may be
            // raised from another thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Only ErrorMessage changes are handled; changes to any other property are
                // ignored.
                if (String.Equals(e.PropertyName, nameof(ViewModel.ErrorMessage)))
                {
                    var message = ViewModel.ErrorMessage;
                    // A null or empty message counts as success, which shows the completion alert
                    // and goes back one Shell level.
                    if (String.IsNullOrEmpty(message))
                    {
                        await DisplayAlert(Language.OperationSucceeded, Language.RealNameRequestCompleted, Language.GotIt);
                        await Shell.Current.GoToAsync("..");
                    }
                    else
                    {
                        await DisplayAlert(Language.OperationFailed, message, Language.GotIt);
                    }
                }
            });
        }

        void ClearSelectedImages(object sender, EventArgs e)
        {
            ViewModel.Images.Clear();
        }

        private void OpenImageSelector(object sender, EventArgs e)
        {
            clickHandler.SetClickAction(async (s, args) =>
            {
                // If the service returns null, no image is added and no alert is shown.
                var stream = await DependencyService.Get<IPhotoPickerService>().GetImageStreamAsync();

                if (stream != null)
                {
                    try
                    {
                        var ms = new System.IO.MemoryStream();
                        // An exception from copying or encoding is caught below and shown as the
                        // open-file error instead of adding an image.
                        stream.CopyTo(ms);

                        // The factory opens a new stream over the copied bytes on each read, as
                        // the picked stream is read once by the copy.
                        ImageSource imgSource = ImageSource.FromStream(() => new System.IO.MemoryStream(ms.ToArray()));

                        // Content holds the whole image as base64, so 3000 bytes become 4000
                        // characters.
                        ViewModel.Images.Add(new UploadImage()
                        {
                            ImageSource = imgSource,
                            Content = Convert.ToBase64String(ms.ToArray())
                        });
                    }
                    catch (Exception)
                    {
                        await DisplayAlert(Language.OperationFailed, Language.PublishOpenFileError, Language.GotIt);
                    }
                }
            }).Click(sender, e);
        }

        private void SendAuthRequest(object sender, EventArgs e)
        {
            clickHandler.SetClickAction(async (s, args) =>
            {
                // If AuthCommand cannot execute, an alert with an empty title explains that the
                // request cannot be sent.
                if(ViewModel.AuthCommand.CanExecute(null))
                {
                    // The result is not awaited here; it arrives later as an ErrorMessage change,
                    // which UpdateUI handles.
                    ViewModel.AuthCommand.Execute(null);
                }
                else
                {
                    await DisplayAlert("", Language.RealNameRequestCannotExecute, Language.GotIt);
                }
            }).Click(sender, e);
        }
    }
}
