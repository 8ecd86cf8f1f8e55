/*
 * Drives the settings tab's account pages through the Phone helpers. Each test signs in, opens a
 * page by tapping its localized label, types into fields found by their placeholder text and
 * presses buttons, then waits for the alert text it expects after each step. Most tests end by
 * checking that the app is back on the settings page and that the change holds, usually by signing
 * in again. The fingerprint check is steered through the REWARDS_FINGERPRINT environment variable,
 * which the password test sets to "deny" and then "accept".
 */
using System;
using System.Threading.Tasks;
using RewardsApp.Resources;
using RewardsApp.Views.Account;
using RewardsApp.Views.Setting;
using Xamarin.Forms;
using Xunit;

namespace RewardsApp.Tests
{
    /// <summary>
    /// Change e-mail, password and user name, and the real-name request, from the settings tab.
    /// </summary>
    public class AccountTests
    {
        [Fact]
        public async Task ChangeEmailSendsACodeToTheNewAddressAndChangesItBehindTheFingerprint()
        {
            // A second member is made first so that its address is already taken, and the first
            // send below is expected to fail with the 409 text.
            var taken = await Phone.Member();
            var (_, settings) = await Phone.SignedIn();
            await Phone.Tap(settings, Language.AccountChangeEmail);
            var page = await Phone.OnPage<ChangeEmailPage>();
            var address = Phone.NewAddress();

            await Phone.Type(page, Language.EmailAddressPlaceholder, taken);
            await Phone.Press(page, Language.VerificationCodeSend);
            await Phone.Alert(Language.ChangeEmailCode409);
            // After the rejected address the test leaves the page and reopens it from the settings
            // tab, so the second attempt starts on a fresh page.
            await Phone.GoTo("..");
            await Phone.Tap(await Phone.OnPage<SettingPage>(), Language.AccountChangeEmail);
            page = await Phone.OnPage<ChangeEmailPage>();

            await Phone.Type(page, Language.EmailAddressPlaceholder, address);
            await Phone.Press(page, Language.VerificationCodeSend);
            await Phone.Alert(Language.VerificationSentNotifyContent);
            // The code typed is the one mailed to the new address, so the change is tied to that
            // inbox.
            await Phone.Type(page, Language.CAPTCHA, await Phone.MailedCode(address));
            await Phone.Press(page, Language.Change);

            await Phone.Alert(Language.ChangeEmailSucceeded);
            await Phone.OnPage<SettingPage>();
            await Phone.SignIn(address);
        }

        [Fact]
        public async Task ChangePasswordNeedsTheOldPasswordAndTheFingerprint()
        {
            var (address, settings) = await Phone.SignedIn();
            await Phone.Tap(settings, Language.AccountChangePassword);
            var page = await Phone.OnPage<ChangePasswordPage>();

            // A wrong old password is expected to be refused with the 412 text.
            await Phone.Type(page, Language.ChangePasswordOldPlaceholder, "not-the-password");
            await Phone.Type(page, Language.ChangePasswordNewPlaceholder, "Changed-3");
            await Phone.Type(page, Language.ChangePasswordConfirmPlaceholder, "Changed-3");
            await Phone.Press(page, Language.Change);
            await Phone.Alert(Language.ChangePassword412);

            // With the fingerprint denied, the correct old password alone is expected to end in
            // the cancelled-authentication alert.
            Environment.SetEnvironmentVariable("REWARDS_FINGERPRINT", "deny");
            await Phone.Type(page, Language.ChangePasswordOldPlaceholder, Phone.Password);
            await Phone.Press(page, Language.Change);
            await Phone.Alert(Language.BiometricAuthCancelledDesc);

            // Only the press is repeated, because the fields keep the values typed above.
            Environment.SetEnvironmentVariable("REWARDS_FINGERPRINT", "accept");
            await Phone.Press(page, Language.Change);
            await Phone.Alert(Language.ChangePasswordSucceeded);
            await Phone.OnPage<SettingPage>();
            // Signing in with the new password shows that the change took effect.
            await Phone.SignIn(address, "Changed-3");
        }

        [Fact]
        public async Task ChangeUserNameRenamesTheMember()
        {
            var (_, settings) = await Phone.SignedIn();
            await Phone.Tap(settings, Language.AccountChangeName);
            var page = await Phone.OnPage<ChangeUserNamePage>();
            // A random six-character suffix keeps the name unused across runs.
            var name = "renamed" + Guid.NewGuid().ToString("N").Substring(0, 6);

            await Phone.Type(page, Language.ChangeNameNewPlaceholder, name);
            await Phone.Press(page, Language.Change);

            await Phone.Alert(Language.ChangeUserNameSucceeded);
            await Phone.OnPage<SettingPage>();
            // The new name must reach the signed-in member's data as well as the alert.
            Assert.Equal(name, Phone.Ticket.UserName);
            await Phone.SignIn(name);
        }

        [Fact]
        public async Task RealNameRequestSendsTwoIdCardPhotosAndWaitsForTheAudit()
        {
            var (_, settings) = await Phone.SignedIn();
            await Phone.Tap(settings, Language.RealNameAudit);
            var page = await Phone.OnPage<RealNameAuthPage>();
            // Phone.Photo is called before the taps that choose the ID-card photos.
            Phone.Photo();

            await Phone.Type(page, Language.RealNamePlaceholder, "Li Lei");
            await Phone.Type(page, Language.SsnPlaceholder, "110101199003070011");
            // After a single tap, the request is expected to be refused. The second tap below
            // supplies the other photo.
            await Phone.Tap(page, "\uE730");
            await Phone.Press(page, Language.RealNameAuthAction);
            await Phone.Alert(Language.RealNameRequestCannotExecute);

            await Phone.Tap(page, "\uE730");
            await Phone.Press(page, Language.RealNameAuthAction);

            await Phone.Alert(Language.RealNameRequestCompleted);
            await Phone.OnPage<SettingPage>();
            // The status is read from the member's data, and then the page is reopened to check
            // that it only reports the audit in progress.
            Assert.Equal("Auditing", Phone.Ticket.RealNameStatus);
            await Phone.Tap(Phone.Current, Language.RealNameAudit);
            await Phone.Alert(Language.RealNameAuditing);
        }
    }
}
