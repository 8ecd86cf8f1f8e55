/*
 * These tests cover sign-up, log-in, forgot password and the session check at startup, driving the
 * sign-in page opened from the settings tab. OpenSignIn clears the stored ticket and restarts the
 * app, so the Login row is offered. Phone.Member supplies an existing account, Phone.NewAddress an
 * unregistered address and Phone.MailedCode the code sent to an address. Results are read from
 * alerts, the current page and the ticket held by Phone.
 */
using System;
using System.Threading.Tasks;
using RewardsApp.Resources;
using RewardsApp.Views.Account;
using RewardsApp.Views.Setting;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RewardsApp.Tests
{
    /// <summary>
    /// Sign up, log in, forgot password and the session check, from the settings tab.
    /// </summary>
    public class SignInTests
    {
        private static async Task<SignInPage> OpenSignIn()
        {
            // The ticket is removed before the restart, so the app starts signed out and the
            // settings tab shows the Login row.
            Preferences.Remove("AuthTicket");
            Phone.Start();
            await Phone.Tap(await Phone.Tab<SettingPage>(), Language.Login);
            return await Phone.OnPage<SignInPage>();
        }

        [Fact]
        public async Task SignUpSendsTheCodeRegistersAndReturnsToTheLoginTab()
        {
            var page = await OpenSignIn();
            await Phone.Tap(page, Language.Signup);
            // A fresh address keeps the sign-up clear of names and emails already taken by other
            // tests.
            var address = Phone.NewAddress();

            // The nickname is the part of the address before "@", so it is unique with the
            // address.
            await Phone.Type(page, Language.NickName, address.Split('@')[0]);
            await Phone.Type(page, Language.EmailAddressPlaceholder, address);
            await Phone.Press(page, Language.VerificationCodeSend);
            await Phone.Alert(Language.SignupCodeSuccess);
            // The code is fetched only after the send-code alert confirmed the mail went out.
            await Phone.Type(page, Language.CAPTCHA, await Phone.MailedCode(address));
            await Phone.Type(page, Language.Password, Phone.Password);
            await Phone.Type(page, Language.ConfirmPassword, Phone.Password);
            // The terms checkbox has no label to tap, so it is found by name and checked on the
            // main thread.
            Phone.OnMain(() => ((CheckBox)page.FindByName("ReadTermsCheckBox")).IsChecked = true);
            await Phone.Press(page, Language.Signup);

            await Phone.Alert(Language.SignupRedirectLogin);
            // Tab index 0 is the log-in tab, where the page must land after a successful sign-up.
            Assert.Equal(0, ((SfTabView)page.FindByName("tabs")).SelectedIndex);
            // Signing in with the new address proves the account works.
            await Phone.SignIn(address);
        }

        [Fact]
        public async Task SignUpRefusesATakenNameAndAMissingCode()
        {
            var taken = await Phone.Member();
            var page = await OpenSignIn();
            await Phone.Tap(page, Language.Signup);

            await Phone.Type(page, Language.NickName, taken.Split('@')[0]);
            // The taken-name alert is expected right after typing, with no button pressed.
            await Phone.Alert(Language.SignupNameOccupied);

            // The fresh name is "free" plus eight hex digits of a GUID; with no email or code
            // entered, the sign-up must be refused with SignupCannotExecute.
            await Phone.Type(page, Language.NickName, "free" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Phone.OnMain(() => ((CheckBox)page.FindByName("ReadTermsCheckBox")).IsChecked = true);
            await Phone.Press(page, Language.Signup);
            await Phone.Alert(Language.SignupCannotExecute);
        }

        [Fact]
        public async Task LogInStoresTheTicketClosesThePageAndAsksForTheRealName()
        {
            var address = await Phone.Member();
            var page = await OpenSignIn();

            await Phone.Type(page, Language.EmailAddressPlaceholder, address);
            await Phone.Type(page, Language.Password, Phone.Password);
            await Phone.Press(page, Language.Login);

            // A member from Phone.Member has not requested the real-name check, so the ticket says
            // NotRequested and the app opens the real-name page.
            await Phone.Alert(Language.LoginPromptRealNameNotRequested);
            Assert.Equal(address.Split('@')[0], Phone.Ticket.UserName);
            Assert.Equal("NotRequested", Phone.Ticket.RealNameStatus);
            await Phone.OnPage<RealNameAuthPage>();
        }

        [Fact]
        public async Task LogInTellsAWrongPasswordFromAnUnknownAccount()
        {
            var address = await Phone.Member();
            var page = await OpenSignIn();

            await Phone.Type(page, Language.EmailAddressPlaceholder, address);
            await Phone.Type(page, Language.Password, "wrong-password");
            await Phone.Press(page, Language.Login);
            // An existing address with a wrong password gives Login400.
            await Phone.Alert(Language.Login400);

            // Only the email is replaced here; the wrong password stays, and an unknown address
            // gives Login404 with no ticket stored.
            await Phone.Type(page, Language.EmailAddressPlaceholder, Phone.NewAddress());
            await Phone.Press(page, Language.Login);
            await Phone.Alert(Language.Login404);
            Assert.Null(Phone.Ticket);
        }

        [Fact]
        public async Task ForgotPasswordSetsANewPasswordWithTheMailedCode()
        {
            var address = await Phone.Member();
            await Phone.Tap(await OpenSignIn(), Language.ForgotPasswordLink);
            var page = await Phone.OnPage<ForgotPasswordPage>();

            // Asking for a reset code for an unregistered address must be refused with
            // ResetPasswordCode404.
            await Phone.Type(page, Language.EmailAddressPlaceholder, Phone.NewAddress());
            await Phone.Press(page, Language.ForgotPasswordSendCode);
            await Phone.Alert(Language.ResetPasswordCode404);

            await Phone.Type(page, Language.EmailAddressPlaceholder, address);
            await Phone.Press(page, Language.ForgotPasswordSendCode);
            await Phone.Type(page, Language.CAPTCHA, await Phone.MailedCode(address));
            await Phone.Type(page, Language.ForgotPasswordNew, "Renewed-2");
            await Phone.Type(page, Language.ForgotPasswordConfirmNew, "Renewed-2");
            await Phone.Press(page, Language.Setup);

            await Phone.Alert(Language.ResetPasswordSuccessMsg);
            await Phone.OnPage<SignInPage>();
            // Signing in with the new password proves the reset took effect.
            await Phone.SignIn(address, "Renewed-2");
        }

        [Fact]
        public async Task SessionCheckRefreshesAnExpiredTicketAndDropsARefusedOne()
        {
            await Phone.SignIn(await Phone.Member());
            var ticket = Phone.Ticket;
            // The stored expiry is set one minute in the past in round-trip ("O") format, so the
            // restart finds an expired ticket and must fetch a new token with a later expiry.
            ticket.ExpiresDateUtc = DateTimeOffset.UtcNow.AddMinutes(-1).ToString("O");
            Preferences.Set("AuthTicket", Newtonsoft.Json.JsonConvert.SerializeObject(ticket));

            Phone.Start();
            await Phone.Until(() => Phone.Ticket.Token != ticket.Token, "refreshed ticket");
            Assert.True(DateTimeOffset.Parse(Phone.Ticket.ExpiresDateUtc) > DateTimeOffset.UtcNow);

            ticket = Phone.Ticket;
            ticket.ExpiresDateUtc = DateTimeOffset.UtcNow.AddMinutes(-1).ToString("O");
            // A refused refresh token on an expired ticket makes the app drop the ticket, and the
            // Login row then proves it is signed out.
            ticket.RefreshToken = "refused";
            Preferences.Set("AuthTicket", Newtonsoft.Json.JsonConvert.SerializeObject(ticket));
            Phone.Start();
            await Phone.Until(() => Phone.Ticket == null, "dropped ticket");
            await Phone.Tap(await Phone.Tab<SettingPage>(), Language.Login);
        }
    }
}
