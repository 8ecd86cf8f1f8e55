/*
 * Drives a combined sign-in and sign-up page: the constructor resolves one view model per tab,
 * binds each tab to it and subscribes to their PropertyChanged events. Button handlers wrap their
 * work in ClickHandler actions that check a command's CanExecute, then either execute it or show a
 * failure alert. Outcomes come back later, when a view model raises PropertyChanged for
 * ErrorMessage, where an empty value means success, or for Token. The page then shows alerts or
 * navigates through Shell on the main thread. Leaving the registration name entry triggers the
 * name check.
 */
using RewardsApp.Resources;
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
    public partial class SignInPage : ContentPage
    {
        /// <summary>
        /// Shared by the login, forgot-password, send-code and sign-up handlers; each call replaces
        /// its action with SetClickAction before Click runs it.
        /// </summary>
        private readonly ClickHandler clickHandler;

        public LoginPageViewModel LoginPageViewModel { get; }
        public SignUpPageViewModel SignUpPageViewModel { get; }

        public SignInPage()
        {
            InitializeComponent();

            LoginPageViewModel = resolver.GetInstance<LoginPageViewModel>();
            SignUpPageViewModel = resolver.GetInstance<SignUpPageViewModel>();
            clickHandler = new ClickHandler();

            // Each tab gets its own view model as binding context, so the login and sign-up
            // bindings inside the tabs resolve against different objects.
            loginTab.BindingContext = LoginPageViewModel;
            signupTab.BindingContext = SignUpPageViewModel;

            RegisterNameEntry.Unfocused += CheckNameUnique;

            // These subscriptions are how command results reach the page, because the handlers
            // below only call Execute and never await a result.
            LoginPageViewModel.PropertyChanged += UpdateLoginPageUI;
            SignUpPageViewModel.PropertyChanged += UpdateRegisterPageUI;
        }

        private void LoginButtonClicked(object sender, EventArgs e)
        {
            // Execute is not awaited, so a successful login is handled later in UpdateLoginPageUI
            // when ErrorMessage changes.
            clickHandler.SetClickAction(async (s, args) =>
               {
                   if (LoginPageViewModel.LoginCommand.CanExecute(null))
                   {
                       LoginPageViewModel.LoginCommand.Execute(null);
                   }
                   else
                   {
                       await DisplayAlert(Language.OperationFailed, Language.LoginCannotExecute, Language.GotIt);
                   }
               }).Click(sender, e);
        }

        private void NavigateToForgotPasswordPage(object sender, EventArgs e)
        {
            clickHandler.SetClickAction(async (s, args) =>
            {
                await Shell.Current.GoToAsync("ForgotPasswordPage");
            }).Click(sender, e);
        }

        private void UpdateLoginPageUI(object sender, PropertyChangedEventArgs e)
        {
            // The body is posted to the main thread, so the alerts and Shell navigation run there
            // whatever thread raised PropertyChanged.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (string.Equals(e.PropertyName, nameof(LoginPageViewModel.ErrorMessage)))
                {
                    string message = LoginPageViewModel.ErrorMessage;
                    string realNameStatus = LoginPageViewModel.RealNameStatus;
                    // A null IsEmployee counts as a non-employee, so such users still get the
                    // real-name prompts below.
                    bool isEmployee = LoginPageViewModel.IsEmployee ?? false;

                    if (string.IsNullOrEmpty(message))
                    {
                        // The page is popped before any verification prompt, so the prompt is
                        // the Shell's and the RealNameAuthPage route is raised from the previous
                        // page's position in the stack.
                        await Shell.Current.GoToAsync("..");

                        if (!isEmployee)
                        {
                            // Only the exact strings "NotRequested" and "Rejected" prompt; any
                            // other status, including null, ends after the pop with no prompt.
                            if (realNameStatus == "NotRequested")
                            {
                                bool confirmed = await Shell.Current.DisplayAlert("", Language.LoginPromptRealNameNotRequested, Language.OKText, Language.CancelText);
                                if (confirmed)
                                {
                                    await Shell.Current.GoToAsync("RealNameAuthPage");
                                }
                            }
                            else if (realNameStatus == "Rejected")
                            {
                                bool confirmed = await Shell.Current.DisplayAlert("", Language.LoginPromptRealNameRejected, Language.OKText, Language.CancelText);
                                if (confirmed)
                                {
                                    await Shell.Current.GoToAsync("RealNameAuthPage");
                                }
                            }
                        }
                    }
                    else
                    {
                        // A non-empty ErrorMessage is shown as it is and the page stays open for
                        // another attempt.
                        await DisplayAlert(Language.OperationFailed, message, Language.GotIt);
                    }
                }
            });
        }

        private void GoToTermsPage(object sender, EventArgs e)
        {
            // Builds a new ClickHandler for this click instead of using the shared field.
            new ClickHandler().SetClickAction(async (s, args) =>
            {
                await Shell.Current.GoToAsync("Terms");
            }).Click(sender, e);
        }

        private void GoToPrivacyPage(object sender, EventArgs e)
        {
            new ClickHandler().SetClickAction(async (s, args) =>
            {
                await Shell.Current.GoToAsync("Privacy");
            }).Click(sender, e);
        }

        private void SignUpSendCodeBtnClicked(object sender, EventArgs e)
        {
            clickHandler.SetClickAction(async (s, args) =>
               {
                   // When CanExecute is false, the alert replaces the request and no code is sent.
                   if (SignUpPageViewModel.SendCodeCommand.CanExecute(null))
                   {
                       SignUpPageViewModel.SendCodeCommand.Execute(null);
                   }
                   else
                   {
                       await DisplayAlert(Language.OperationFailed, Language.SignupCodeCannotExecute, Language.GotIt);
                   }
               }).Click(sender, e);
        }

        private void SignUpButtonClicked(object sender, EventArgs e)
        {
            clickHandler.SetClickAction(async (s, args) =>
               {
                   // The user must confirm before CanExecute is checked; cancelling ends the
                   // handler with no command run and no alert.
                   var confirmed = await DisplayAlert(Language.RegisterConfirmationTitle, Language.RegisterConfirmationDesc, Language.OKText, Language.CancelText);

                   if (confirmed)
                   {
                       if (SignUpPageViewModel.SignUpCommand.CanExecute(null))
                       {
                           SignUpPageViewModel.SignUpCommand.Execute(null);
                       }
                       else
                       {
                           await DisplayAlert(Language.OperationFailed, Language.SignupCannotExecute, Language.GotIt);
                       }
                   }
               }).Click(sender, e);
        }

        private void CheckNameUnique(object sender, FocusEventArgs e)
        {
            // Called on unfocus of RegisterNameEntry; if the command cannot execute, nothing
            // happens and no alert is shown.
            if (SignUpPageViewModel.CheckNameCommand.CanExecute(null))
            {
                SignUpPageViewModel.CheckNameCommand.Execute(null);
            }
        }

        private void UpdateRegisterPageUI(object sender, PropertyChangedEventArgs e)
        {
            // Reacts to two properties: ErrorMessage reports the sign-up result and Token reports
            // that the code was sent; other property names are ignored.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (string.Equals(e.PropertyName, nameof(SignUpPageViewModel.ErrorMessage)))
                {
                    string message = SignUpPageViewModel.ErrorMessage;
                    if (string.IsNullOrEmpty(message))
                    {
                        // On success the tab control switches to index 0 before the success alert
                        // is shown.
                        tabs.SelectedIndex = 0;
                        await DisplayAlert(Language.OperationSucceeded, Language.SignupRedirectLogin, Language.GotIt);
                    }
                    else
                    {
                        await DisplayAlert(Language.OperationFailed, message, Language.GotIt);
                    }
                }
                else if (string.Equals(e.PropertyName, nameof(SignUpPageViewModel.Token)))
                {
                    // Only a non-empty Token counts as a sent code, so clearing Token raises no
                    // alert.
                    if (!string.IsNullOrEmpty(SignUpPageViewModel.Token))
                    {
                        await DisplayAlert(Language.OperationSucceeded, Language.SignupCodeSuccess, Language.GotIt);
                    }
                }
            });
        }
    }
}
