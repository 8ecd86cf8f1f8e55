/*
 * Runs the change-email screen: the page gets its view model from the dependency resolver, binds
 * to it, and hooks two buttons, each wrapped in a ClickHandler, to its send-code and submit
 * commands. When shown, it checks the auth ticket and leaves the page on missing auth or a failed
 * refresh. Results from the commands come back as view-model property changes, which UpdateUI
 * turns into alerts. Submitting needs an executable command and a passed device authentication.
 */
using System;
using System.Threading;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.XForms.Buttons;

using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

using RewardsApp.Models;
using RewardsApp.ViewModels.Account;


namespace RewardsApp.Views.Account
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangeEmailPage : ContentPage
	{
		public ChangeEmailViewModel ChangeEmailViewModel { get; }

		static readonly IDependencyResolver resolver = DependencyResolver.Instance;

		public ChangeEmailPage()
		{
			InitializeComponent();

			ChangeEmailViewModel = resolver.GetInstance<ChangeEmailViewModel>();
			BindingContext = ChangeEmailViewModel;

			changeEmailCodeButton.Clicked += new ClickHandler(ChangeEmailCodeButtonClicked).Click;
			changeEmailButton.Clicked += new ClickHandler(ChangeEmailButtonClicked).Click;

			// Command outcomes reach the user only through this handler; the click handlers start
			// the commands but show no result.
			ChangeEmailViewModel.PropertyChanged += UpdateUI;
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();

			// NetworkError alerts but keeps the page open; any result not listed here shows
			// nothing and the page stays.
			switch (await ChangeEmailViewModel.CheckAuthTicket())
			{
				case AuthResult.NoAuth:
					await DisplayAlert(RewardsApp.Resources.Language.CheckAuthNoAuthTitle, RewardsApp.Resources.Language.CheckAuthNoAuthDesc, RewardsApp.Resources.Language.GotIt);

					await Shell.Current.GoToAsync("..");
					break;
				case AuthResult.RefreshFailed:
					await DisplayAlert(RewardsApp.Resources.Language.CheckAuthRefreshFailedTitle, RewardsApp.Resources.Language.CheckAuthRefreshFailedDesc, RewardsApp.Resources.Language.GotIt);

					await Shell.Current.GoToAsync("..");
					break;
				case AuthResult.NetworkError:
					await DisplayAlert(RewardsApp.Resources.Language.CheckAuthNetworkErrorTitle, RewardsApp.Resources.Language.CheckAuthNetworkErrorDesc, RewardsApp.Resources.Language.GotIt);
					break;
			}
		}

		void UpdateUI(object sender, PropertyChangedEventArgs e)
		{
			// Alerts and Shell navigation touch the UI, so the work is marshalled to the main
			// thread whatever thread raised the event.
			Device.BeginInvokeOnMainThread(async () =>
			{
				if (string.Equals(e.PropertyName, nameof(ChangeEmailViewModel.ErrorMessage)))
				{
					var errorMessage = ChangeEmailViewModel.ErrorMessage;

					// A null or empty ErrorMessage counts as success, so the view model signals a
					// finished change by raising this property with no message.
					if (string.IsNullOrEmpty(errorMessage))
					{
						await DisplayAlert(RewardsApp.Resources.Language.OperationSucceeded, RewardsApp.Resources.Language.ChangeEmailSucceeded, RewardsApp.Resources.Language.GotIt);

						await Shell.Current.GoToAsync("..");
					}
					else
					{
						await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, errorMessage, RewardsApp.Resources.Language.GotIt);
					}
				}
				else if (string.Equals(e.PropertyName, nameof(ChangeEmailViewModel.Token)))
				{
					// A Token cleared to null or empty raises no alert; only a non-empty token
					// means a verification was sent.
					if (!string.IsNullOrEmpty(ChangeEmailViewModel.Token))
					{
						await DisplayAlert(RewardsApp.Resources.Language.OperationSucceeded, RewardsApp.Resources.Language.VerificationSentNotifyContent, RewardsApp.Resources.Language.GotIt);
					}
				}
			});
		}

		async void ChangeEmailButtonClicked(object sender, EventArgs e)
		{
			// When the command cannot run, no authentication prompt is shown and the disabled
			// message appears instead.
			if (ChangeEmailViewModel.SubmitCommand.CanExecute(null))
			{
				// If this device support biometric capability
				if (await CrossFingerprint.Current.IsAvailableAsync(true))
				{
					// AllowAlternativeAuthentication lets the device's non-biometric fallback,
					// such as a passcode, satisfy the prompt.
					var authRequest = new AuthenticationRequestConfiguration(RewardsApp.Resources.Language.BiometricAuthTitle, RewardsApp.Resources.Language.BiometricAuthDesc)
					{
						AllowAlternativeAuthentication = true,
						FallbackTitle = RewardsApp.Resources.Language.BiometricAuthFallbackTitle
					};

					// A default CancellationToken never cancels, so the prompt ends only when the
					// user finishes or dismisses it.
					var authResult = await CrossFingerprint.Current.AuthenticateAsync(authRequest, new CancellationToken());

					if (authResult.Authenticated)
					{
						ChangeEmailViewModel.SubmitCommand.Execute(null);
					}
					else
					{
						await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.BiometricAuthCancelledDesc, RewardsApp.Resources.Language.GotIt);
					}
				}
				else
				{
					// A device with no usable authentication cannot submit at all; it only gets
					// this failure alert.
					await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.BiometricAuthFailedDesc, RewardsApp.Resources.Language.GotIt);
				}
			}
			else
			{
				await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.ChangeEmailDisabled, RewardsApp.Resources.Language.GotIt);
			}
		}

		async void ChangeEmailCodeButtonClicked(object sender, EventArgs e)
		{
			if (ChangeEmailViewModel.SendCodeCommand.CanExecute(null))
			{
				// The outcome shows up later as a Token change handled in UpdateUI.
				ChangeEmailViewModel.SendCodeCommand.Execute(null);
			}
			else
			{
				await DisplayAlert(RewardsApp.Resources.Language.OperationFailed, RewardsApp.Resources.Language.ChangeEmailCodeDisabled, RewardsApp.Resources.Language.GotIt);
			}
		}
	}
}
