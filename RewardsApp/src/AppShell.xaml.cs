/*
 * Builds the app's Shell from its XAML, then registers every page that is reached by pushing a
 * route rather than from the Shell's own items. Routing keeps these routes in one app-wide static
 * registry, so once this constructor has run, navigation anywhere in the app can go to a page by
 * its type name, for example with GoToAsync(nameof(DetailPage)).
 */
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
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();

            // Pushed pages: each route is the name the code navigates to.
            Routing.RegisterRoute(nameof(SignInPage), typeof(SignInPage));
            Routing.RegisterRoute(nameof(ForgotPasswordPage), typeof(ForgotPasswordPage));
            Routing.RegisterRoute(nameof(RealNameAuthPage), typeof(RealNameAuthPage));
            Routing.RegisterRoute(nameof(ChangeUserNamePage), typeof(ChangeUserNamePage));
            Routing.RegisterRoute(nameof(ChangeEmailPage), typeof(ChangeEmailPage));
            Routing.RegisterRoute(nameof(ChangePasswordPage), typeof(ChangePasswordPage));
            Routing.RegisterRoute(nameof(AboutPage), typeof(AboutPage));
            Routing.RegisterRoute(nameof(HelpPage), typeof(HelpPage));
            // Terms and Privacy are registered under their own type names too, so their routes are
            // "Terms" and "Privacy", with no Page suffix.
            Routing.RegisterRoute(nameof(Terms), typeof(Terms));
            Routing.RegisterRoute(nameof(Privacy), typeof(Privacy));
            Routing.RegisterRoute(nameof(PublishPage), typeof(PublishPage));
            Routing.RegisterRoute(nameof(SearchPage), typeof(SearchPage));
            Routing.RegisterRoute(nameof(DetailPage), typeof(DetailPage));
            Routing.RegisterRoute(nameof(AcceptersPage), typeof(AcceptersPage));
            Routing.RegisterRoute(nameof(CommentsPage), typeof(CommentsPage));
            Routing.RegisterRoute(nameof(ReportPage), typeof(ReportPage));
            Routing.RegisterRoute(nameof(TradePage), typeof(TradePage));
            Routing.RegisterRoute(nameof(PrivateChatPage), typeof(PrivateChatPage));
            Routing.RegisterRoute(nameof(NotificationPage), typeof(NotificationPage));
            // Every route is nameof its page type, so renaming a page class also renames its
            // route; call sites that use nameof follow the rename, while string literals would
            // not.
            Routing.RegisterRoute(nameof(RealNameAuditDetailPage), typeof(RealNameAuditDetailPage));
        }
    }
}
