/*
 * Code-behind for a bounty publishing form: its controls bind to a PublishViewModel, and the page
 * handles the dialogs, pickers and image selection that bindings alone don't cover. The
 * constructor wires gesture and button handlers and subscribes to the view model's
 * PropertyChanged, so a change of ErrorMessage turns into a success or failure alert. Publishing
 * runs a confirm prompt, then a biometric check, before the view model's PublishCommand runs.
 * Location choices go through a two-column picker: changing the first column reloads the second,
 * and confirming writes a one- or two-item list to Location.
 */
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.Views.Bounty;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublishPage : ContentPage
    {
        public ViewModels.Bounty.PublishViewModel PublishViewModel { get; }

        public PublishPage()
        {
            InitializeComponent();

            // The view model comes from the resolver rather than being created here, and it is
            // also set as the BindingContext so the XAML bindings and this code work on the same
            // instance.
            PublishViewModel = resolver.GetInstance<ViewModels.Bounty.PublishViewModel>();
            BindingContext = PublishViewModel;

            // Each handler is wrapped in a ClickHandler, and that wrapper's Click method is what
            // gets subscribed to the event.
            publishButton.Clicked += new ClickHandler(PublishButtonClicked).Click;
            imagePickerGesture.Tapped += new ClickHandler(OpenImagePicker).Click;
            resetImageGesture.Tapped += new ClickHandler(ClearSelectedImages).Click;
            showMultishareTipGesture.Tapped += new ClickHandler(ShowMultishareTip).Click;
            PublishViewModel.PropertyChanged += UpdateUI;
            // AllowDataShaping lets the image list refresh when items are added to or cleared from
            // PublishViewModel.Images.
            UploadedImages.DataSource.LiveDataUpdateMode = Syncfusion.DataSource.LiveDataUpdateMode.AllowDataShaping;
            UploadedImages.ItemTemplate = CreateImageTemplate();
        }

        /// <summary>
        /// Only ErrorMessage changes are acted on. A null or empty message is taken as success,
        /// which shows an alert and then navigates back; any other text is shown as the failure
        /// reason and the page stays open.
        /// </summary>
        private void UpdateUI(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged can be raised off the UI thread, so the alert and navigation are
            // posted to the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (string.Equals(e.PropertyName, nameof(PublishViewModel.ErrorMessage)))
                {
                    string operationMessage = PublishViewModel.ErrorMessage;
                    if (string.IsNullOrEmpty(operationMessage))
                    {
                        await DisplayAlert(Language.OperationSucceeded, Language.PublishSuccess, Language.GotIt);
                        await Shell.Current.GoToAsync("..");
                    }
                    else
                    {
                        await DisplayAlert(Language.OperationFailed, operationMessage, Language.GotIt);
                    }
                }
            });
        }

        /// <summary>
        /// The auth ticket is checked each time the page appears. Both NoAuth and RefreshFailed
        /// offer a Login button, and DisplayAlert returns true only when that button is chosen. Any
        /// AuthResult not listed in the switch shows nothing.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var auth_result = await PublishViewModel.CheckAuthTicket();

            switch (auth_result)
            {
                case AuthResult.NoAuth:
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
            }
        }

        /// <summary>
        /// The order is fixed: the command must be executable, the user must confirm, biometric
        /// authentication must be available, and then it must succeed. A failure at any step shows
        /// an alert and nothing is published.
        /// </summary>
        private async void PublishButtonClicked(object sender, EventArgs e)
        {
            if (PublishViewModel.PublishCommand.CanExecute(null))
            {
                if (await DisplayAlert(Language.PublishConfirmTitle, Language.PublishConfirmContent, Language.OKText, Language.CancelText))
                {
                    // Passing true allows a device passcode or similar to count as available,
                    // matching AllowAlternativeAuthentication in the request below.
                    if (await CrossFingerprint.Current.IsAvailableAsync(true))
                    {
                        var authConfig = new AuthenticationRequestConfiguration(Language.BiometricAuthTitle, Language.BiometricAuthDesc)
                        {
                            AllowAlternativeAuthentication = true,
                            FallbackTitle = Language.BiometricAuthFallbackTitle
                        };
                        if ((await CrossFingerprint.Current.AuthenticateAsync(authConfig)).Authenticated)
                        {
                            PublishViewModel.PublishCommand.Execute(null);
                        }
                        else
                        {
                            await DisplayAlert(Language.OperationFailed, Language.BiometricAuthCancelledDesc, Language.GotIt);
                        }
                    }
                    else
                    {
                        await DisplayAlert(Language.OperationFailed, Language.BiometricAuthFailedDesc, Language.GotIt);
                    }
                }
            }
            else
            {
                await DisplayAlert(Language.OperationFailed, Language.PublishCannotExecute, Language.GotIt);
            }
        }

        /// <summary>
        /// This only runs when both the old and the new values are lists and the first column has
        /// changed. For example, moving from province A to province B replaces Areas[1] with B's
        /// Cities. Single throws if no entry, or more than one, has that Province.
        /// </summary>
        private void LocationSelectionChanged(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            if (e.OldValue is IList oldItem)
            {
                if (e.NewValue is IList selectedItem)
                {
                    if (oldItem[0] != selectedItem[0])
                    {
                        PublishViewModel.Areas[1] = new ObservableCollection<object>((from x in SharedResources.Locations where x.Province == selectedItem[0] as string select x).Single().Cities);
                    }
                }
            }
        }

        private void LocationSelectionCanceled(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            locationPicker.IsOpen = false;
        }

        /// <summary>
        /// Nothing happens, and the picker stays open, unless exactly two columns are selected.
        /// ["X","X"] becomes ["X"], ["X","Y"] becomes ["X","Y"], and the hard-coded name compared
        /// below clears Location to null.
        /// </summary>
        private void LocationSelectionCompleted(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            var locationItem = locationPicker.SelectedItem as IList;
            if (locationItem != null && locationItem.Count == 2)
            {
                if (locationItem[0] == locationItem[1])
                {
                    if (locationItem[0] as string == "中国")
                    {
                        PublishViewModel.Location = null;
                    }
                    else
                    {
                        PublishViewModel.Location = new List<object> { locationItem[0] };
                    }
                }
                else
                {
                    PublishViewModel.Location = new List<object> { locationItem[0], locationItem[1] };
                }
                locationPicker.IsOpen = false;
            }
        }

        /// <summary>
        /// When the picker service returns a null stream, no image is added. Any exception while
        /// copying the stream or adding the image shows the open-file error instead.
        /// </summary>
        private async void OpenImagePicker(object sender, EventArgs e)
        {
            var stream = await DependencyService.Get<IPhotoPickerService>().GetImageStreamAsync();
            if (stream != null)
            {
                try
                {
                    // The buffered copy supplies the Base64 upload content and, through a new
                    // stream on each read, the on-screen display; the picked stream is read once.
                    var ms = new MemoryStream();
                    stream.CopyTo(ms);
                    var imageSource = ImageSource.FromStream(() => new MemoryStream(ms.ToArray()));

                    PublishViewModel.Images.Add(new UploadImage
                    {
                        ImageSource = imageSource,
                        Content = Convert.ToBase64String(ms.ToArray())
                    });
                }
                catch
                {
                    await DisplayAlert(Language.OperationFailed, Language.PublishOpenFileError, Language.GotIt);
                }
            }
        }

        private async void ShowMultishareTip(object sender, EventArgs e)
        {
            await DisplayAlert(string.Empty, Language.PublishBountyMultishareTip, Language.GotIt);
        }

        /// <summary>
        /// Clears every picked image; the list view updates through the live data mode set in the
        /// constructor.
        /// </summary>
        private void ClearSelectedImages(object sender, EventArgs e)
        {
            PublishViewModel.Images.Clear();
        }

        private void OpenLocationPicker(object sender, EventArgs e)
        {
            locationPicker.IsOpen = true;
        }

        private void OpenBountyTypePicker(object sender, EventArgs e)
        {
            bountyTypePicker.IsOpen = true;
        }

        private void CloseBountyTypePicker(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            bountyTypePicker.IsOpen = false;
        }

        /// <summary>
        /// Category takes the string form of the picker's new value, and no other check is made on
        /// it.
        /// </summary>
        private void PublishBountyTypeSelected(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            PublishViewModel.Category = e.NewValue.ToString();
        }
    }
}
