using System.Linq;
using HeadlessForms;
using RewardsApp.Droid;
using RewardsApp.Views.About;
using RewardsApp.Views.Account;
using RewardsApp.Views.Bounty;
using RewardsApp.Views.Employee;
using RewardsApp.Views.Help;
using RewardsApp.Views.Notification;
using RewardsApp.Views.Privacy;
using RewardsApp.Views.Search;
using RewardsApp.Views.Terms;
using RewardsApp.Views.Trade;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RewardsApp.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The start creates the app as the phone does: the Shell is its main page, with the
        /// root tabs and the pushed routes of the pages that have joined the app.
        /// </summary>
        [Fact]
        public void StartShowsTheShellWithItsTabsAndRoutes()
        {
            var app = MainActivity.Start();

            var shell = Assert.IsType<AppShell>(app.MainPage);
            Assert.Same(shell, Shell.Current);
            Assert.Equal(new[] { "HomePage", "MyBountiesPage", "SettingPage", "EmployeePage" }, shell.Items.SelectMany(i => i.Items).SelectMany(s => s.Items).Select(c => c.Route));
            foreach (var page in new[] { typeof(SignInPage), typeof(ForgotPasswordPage), typeof(RealNameAuthPage), typeof(ChangeUserNamePage), typeof(ChangeEmailPage), typeof(ChangePasswordPage), typeof(AboutPage), typeof(HelpPage), typeof(Terms), typeof(Privacy), typeof(PublishPage), typeof(SearchPage),
                typeof(DetailPage), typeof(AcceptersPage), typeof(CommentsPage), typeof(ReportPage), typeof(TradePage), typeof(PrivateChatPage), typeof(NotificationPage), typeof(RealNameAuditDetailPage) })
                HeadlessPlatform.OnMainThread(() => Assert.IsType(page, Routing.GetOrCreateContent(page.Name)));
        }
    }
}
