/*
 * Backs a settings screen with commands: most open a sub-page through NavigateToSubPage, one
 * switches the UI language between Chinese and English, one deletes cached image folders, and two
 * end the session through RewardsAPI. Logout and account deletion both remove the stored
 * AuthTicket preference, null the user fields and send the shell to the home page on the main
 * thread. Logout does this even when the server call fails, while deletion does it only after the
 * server call succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Rest;
using RewardsApp.Resources;
using RewardsApp.Service;
using RewardsApp.Service.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Setting
{
    [Preserve(AllMembers = true)]
    public class SettingViewModel : BaseViewModel, ISharedViewModel
    {
        public Command SignInCommand { get; set; }

        public Command ChangeUserNameCommand { get; }

        public Command ChangeEmailCommand { get; }

        public Command ChangePasswordCommand { get; }

        public Command AboutCommand { get; }

        public Command TermsCommand { get; }

        public Command PolicyCommand { get; }

        public Command HelpCommand { get; }

        public Command ViewMyBountiesCommand { get; }

        public Command CacheClearCommand { get; }

        public Command ToggleLanguageCommand { get; }

        public Command LogoutCommand { get; }

        public Command DeleteAccountCommand { get; }

        public SettingViewModel()
        {
            // These relative routes go through NavigateToSubPage, which skips navigation when that
            // page is already shown.
            SignInCommand = new Command(async () => { await this.NavigateToSubPage("SignInPage"); });
            ChangeUserNameCommand = new Command(async () => { await this.NavigateToSubPage("ChangeUserNamePage"); });
            ChangeEmailCommand = new Command(async () => { await this.NavigateToSubPage("ChangeEmailPage"); });
            ChangePasswordCommand = new Command(async () => { await this.NavigateToSubPage("ChangePasswordPage"); });
            AboutCommand = new Command(async () => { await this.NavigateToSubPage("AboutPage"); });
            TermsCommand = new Command(async () => { await this.NavigateToSubPage("Terms"); });
            PolicyCommand = new Command(async () => { await this.NavigateToSubPage("Privacy"); });
            HelpCommand = new Command(async () => { await this.NavigateToSubPage("HelpPage"); });
            // The absolute route goes straight to the bounties page and bypasses the current-page
            // check.
            ViewMyBountiesCommand = new Command(async () => { await Shell.Current.GoToAsync("//MyBountiesPage"); });

            ToggleLanguageCommand = new Command(() =>
            {
                // Only a zh UI culture switches to en-US; any other culture switches to zh-CN. The
                // choice is saved under CurrentLang as well as applied.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "zh")
                {
                    Preferences.Set("CurrentLang", "en-US");
                    RewardsApp.Resources.Translator.Instance.SetCulture(new System.Globalization.CultureInfo("en-US"));
                }
                else
                {
                    Preferences.Set("CurrentLang", "zh-CN");
                    RewardsApp.Resources.Translator.Instance.SetCulture(new System.Globalization.CultureInfo("zh-CN"));
                }
            });


            CacheClearCommand = new Command(async () =>
            {
                // Only folders directly under local application data whose names parse as a GUID
                // are candidates.
                foreach (var directory in Directory.EnumerateDirectories(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)))
                {
                    var directoryInfo = new DirectoryInfo(directory);

                    if (Guid.TryParse(directoryInfo.Name, out _))
                    {
                        // A folder is removed only if every file in it has the .JPEG extension,
                        // compared case-sensitively. A folder with no files passes, and
                        // Delete(true) also removes subfolders, which this test does not look
                        // into.
                        if (directoryInfo.EnumerateFiles().All(x => x.Extension == ".JPEG"))
                        {
                            directoryInfo.Delete(true);
                        }
                    }
                }
                

                // The confirmation is raised on the main thread once every folder has been
                // checked.
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    await Shell.Current.DisplayAlert(Language.OperationSucceeded, Language.CacheClearingResult, Language.GotIt);
                });
            });

            LogoutCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    using (var service = new RewardsAPI(new TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                    {
                        // The refresh token is sent with the access token as credentials so the
                        // server can end this session.
                        await service.LogoutUserAsync(RefreshToken);
                    }
                }
                catch (Exception)
                {
                    ErrorMessage = Language.LogoutServerError;
                }
                finally
                {
                    // The local session is cleared in finally, so a failed server logout still
                    // signs the user out on this device, with ErrorMessage set.
                    IsBusy = false;

                    Preferences.Remove("AuthTicket");
                    UserId = null;
                    UserName = null;
                    RefreshToken = null;
                    AccessToken = null;
                    IsEmployee = false;

                    Device.BeginInvokeOnMainThread(
                      async () => await Shell.Current.GoToAsync("//HomePage"));
                }
            },
            () => IsBusy != true && !string.IsNullOrWhiteSpace(AccessToken));

            DeleteAccountCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {
                    using (var service = new RewardsAPI(new TokenCredentials(AccessToken)) { BaseUri = new Uri(Constants.BaseUri) })
                    {
                        await service.DeleteUserAsync();

                        // Local state is cleared only after the server call returns without
                        // throwing; on failure the user stays signed in and sees ErrorMessage.
                        Preferences.Remove("AuthTicket");
                        UserId = null;
                        UserName = null;
                        RefreshToken = null;
                        AccessToken = null;
                        IsEmployee = false;

                        Device.BeginInvokeOnMainThread(
                            async () => await Shell.Current.GoToAsync("//HomePage"));
                    }
                }
                catch (Exception)
                {
                    ErrorMessage = Language.AccountDeleteError;
                }
                finally
                {
                    IsBusy = false;
                }
            },
            () => IsBusy != true && !string.IsNullOrWhiteSpace(AccessToken));
        }

        private async Task NavigateToSubPage(string pageName)
        {
            // An empty or whitespace name does nothing.
            if (!string.IsNullOrWhiteSpace(pageName))
            {
                var currentPage = Shell.Current.CurrentPage;

                // Comparing the current page's type name with the route stops a repeated tap from
                // opening the same page again; the check works only when the route string equals
                // the page's class name.
                if (currentPage?.GetType().Name != pageName)
                {
                    await Shell.Current.GoToAsync(pageName);
                }
            }
        }
    }
}
