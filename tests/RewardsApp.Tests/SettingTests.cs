/*
 * These xUnit tests drive the running app through the Phone helper on the settings tab. Each test
 * starts or signs in the app, taps rows by their localized labels and waits for pages or alerts,
 * then checks the stored preferences, page and tab titles, the stored ticket or the file system.
 * Preferences, the environment, the culture and the app data folder are shared by every test in
 * the process. That is why the language test restores English in its finally block and the cache
 * test deletes the folder it made.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RewardsApp.Resources;
using RewardsApp.Views.About;
using RewardsApp.Views.Account;
using RewardsApp.Views.Help;
using RewardsApp.Views.Home;
using RewardsApp.Views.Privacy;
using RewardsApp.Views.Setting;
using RewardsApp.Views.Terms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RewardsApp.Tests
{
    /// <summary>
    /// The settings tab: language, log out, delete the account, clear the cache, the links.
    /// </summary>
    public class SettingTests
    {
        [Fact]
        public async Task LanguageSwitchesAtOnceTabsIncludedBackAgainAndStaysAfterARestart()
        {
            Phone.Start();
            var settings = await Phone.Tab<SettingPage>();
            // This is evaluated at each call, so each assertion sees the tab titles for the
            // language active at that moment.
            string[] Tabs() => Shell.Current.CurrentItem.Items.Select(tab => tab.Title).ToArray();
            // The expected titles come from the same four resource keys looked up in the given
            // culture, so no translated text is hardcoded; the key order must match the shell's
            // tab order.
            string[] TabsIn(string culture) => new[] { "Home", "MyBounties", "Settings", "EmployeeHub" }
                .Select(key => Language.ResourceManager.GetString(key, new CultureInfo(culture))).ToArray();
            try
            {
                // The row toggles the language, so the assertions assume the app starts in en-US:
                // the first tap gives zh-CN, the second en-US and the third zh-CN again.
                await Phone.Tap(settings, Language.GeneralChangeLanguage);
                Assert.Equal("zh-CN", Preferences.Get("CurrentLang", null));
                Assert.Equal(Language.ResourceManager.GetString("Settings", new CultureInfo("zh-CN")), settings.Title);
                Assert.Equal(TabsIn("zh-CN"), Tabs());

                await Phone.Tap(settings, Language.GeneralChangeLanguage);
                Assert.Equal("en-US", Preferences.Get("CurrentLang", null));
                Assert.Equal(TabsIn("en-US"), Tabs());

                await Phone.Tap(settings, Language.GeneralChangeLanguage);
                // The app is restarted while set to zh-CN, and a Chinese home title shows the
                // choice was read back from the CurrentLang preference.
                Phone.Start();
                Assert.Equal(Language.ResourceManager.GetString("Home", new CultureInfo("zh-CN")), (await Phone.OnPage<HomePage>()).Title);
            }
            finally
            {
                // Both the stored preference and the live culture are reset, so later tests run in
                // English whether or not an assertion failed.
                Preferences.Set("CurrentLang", "en-US");
                Phone.OnMain(() => Translator.Instance.SetCulture(new CultureInfo("en-US")));
            }
        }

        [Fact]
        public async Task LogOutDropsTheTicketAndGoesHomeAlsoWhenTheServerRefuses()
        {
            var (_, settings) = await Phone.SignedIn();
            await Phone.Tap(settings, Language.Logout);

            await Phone.OnPage<HomePage>();
            // A null ticket means the local session is gone, and the Login row tapped next only
            // makes sense when signed out.
            Assert.Null(Phone.Ticket);
            await Phone.Tap(await Phone.Tab<SettingPage>(), Language.Login);

            await Phone.SignIn(await Phone.Member());
            // The stored ticket gets a bad refresh token and the app is restarted to load it, so
            // the server refuses the logout; the app must still show the error, go home and drop
            // the ticket.
            var ticket = Phone.Ticket;
            ticket.RefreshToken = "unknown";
            Preferences.Set("AuthTicket", Newtonsoft.Json.JsonConvert.SerializeObject(ticket));
            Phone.Start();
            await Phone.Tap(await Phone.Tab<SettingPage>(), Language.Logout);
            await Phone.Alert(Language.LogoutServerError);
            await Phone.OnPage<HomePage>();
            Assert.Null(Phone.Ticket);
        }

        [Fact]
        public async Task DeleteAccountNeedsTheFingerprintAndEndsTheAccount()
        {
            var (address, settings) = await Phone.SignedIn();
            // The REWARDS_FINGERPRINT variable is process-wide: "absent" makes the check fail with
            // the BiometricAuthFailedDesc alert, and "accept" lets the delete go through.
            Environment.SetEnvironmentVariable("REWARDS_FINGERPRINT", "absent");
            await Phone.Tap(settings, Language.AccountDelete);
            await Phone.Alert(Language.BiometricAuthFailedDesc);

            Environment.SetEnvironmentVariable("REWARDS_FINGERPRINT", "accept");
            await Phone.Tap(settings, Language.AccountDelete);
            await Phone.OnPage<HomePage>();
            Assert.Null(Phone.Ticket);

            // Signing in again with the same address and password must give Login404, which shows
            // the account is gone on the server and not just logged out.
            await Phone.Tap(await Phone.Tab<SettingPage>(), Language.Login);
            var page = await Phone.OnPage<SignInPage>();
            await Phone.Type(page, Language.EmailAddressPlaceholder, address);
            await Phone.Type(page, Language.Password, Phone.Password);
            await Phone.Press(page, Language.Login);
            await Phone.Alert(Language.Login404);
        }

        [Fact]
        public async Task ClearCacheRemovesTheCachedPictureFoldersOnly()
        {
            Phone.Start();
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The app data folder must lie under the temp path, so this test creates files and
            // clears the cache only in a scratch location.
            Assert.StartsWith(Path.GetTempPath(), appData);
            // Two folders with random GUID names are made: one holds a .JPEG file and the other
            // only a text file.
            var pictures = Directory.CreateDirectory(Path.Combine(appData, Guid.NewGuid().ToString()));
            File.WriteAllText(Path.Combine(pictures.FullName, "a.JPEG"), "picture");
            var other = Directory.CreateDirectory(Path.Combine(appData, Guid.NewGuid().ToString()));
            File.WriteAllText(Path.Combine(other.FullName, "notes.txt"), "kept");
            try
            {
                await Phone.Tap(await Phone.Tab<SettingPage>(), Language.GeneralClearCache);

                await Phone.Alert(Language.CacheClearingResult);
                Assert.False(pictures.Exists && Directory.Exists(pictures.FullName));
                // The text-only folder must survive the clearing.
                Assert.True(Directory.Exists(other.FullName));
            }
            finally
            {
                // Only the kept folder is removed here, because the picture folder is expected to
                // be gone already.
                other.Delete(true);
            }
        }

        [Fact]
        public async Task EachLinkOpensItsPageAndTheNoticesShowTheirTexts()
        {
            var (_, settings) = await Phone.SignedIn();
            // Each entry gives the row label, the page type it must open, and a text that page
            // must show, or null when only the navigation is checked; the Terms and Privacy texts
            // have "|" replaced with a line break to match what is displayed.
            var links = new (string Row, Type Page, string Text)[]
            {
                (Language.AccountChangeName, typeof(ChangeUserNamePage), null),
                (Language.AccountChangeEmail, typeof(ChangeEmailPage), null),
                (Language.AccountChangePassword, typeof(ChangePasswordPage), null),
                (Language.RealNameAudit, typeof(RealNameAuthPage), null),
                (Language.NoticeAboutUs, typeof(AboutPage), Language.AboutUs_D),
                (Language.NoticeTerms, typeof(Terms), Language.TermsContent.Replace("|", Environment.NewLine)),
                (Language.NoticePrivacy, typeof(Privacy), Language.PrivacyContent.Replace("|", Environment.NewLine)),
                (Language.NoticeHelp, typeof(HelpPage), Language.HelpOnApply),
            };
            foreach (var (row, page, text) in links)
            {
                await Phone.Tap(settings, row);
                // This waits until the current page has the expected type; the row label is passed
                // as the description of what is awaited.
                await Phone.Until(() => page.IsInstanceOfType(Phone.Current), row);
                if (text != null)
                    Assert.NotNull(Phone.ByText(Phone.Current, text));
                // Going back and waiting for the settings page makes the next tap land on that
                // page.
                await Phone.GoTo("..");
                await Phone.OnPage<SettingPage>();
            }
            // My Bounties is checked last because no return to settings follows it.
            await Phone.Tap(settings, Language.MyBounties);
            await Phone.OnPage<RewardsApp.Views.Bounty.MyBountiesPage>();
        }
    }
}
