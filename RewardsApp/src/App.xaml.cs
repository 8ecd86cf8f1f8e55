using System.Composition;
using RewardsApp.Themes;
using Plugin.Fingerprint.Abstractions;
using Syncfusion.Licensing;
using System.Globalization;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RewardsApp
{
    public partial class App : Application
    {
        public App()
        {
            // if user has not set the language explicitly then set the language based on system language
            if (Preferences.ContainsKey("CurrentLang"))
            {
                // A saved value other than "zh-CN", including an empty one, falls back to en-US,
                // so only those two cultures are ever used.
                Thread.CurrentThread.CurrentUICulture = Preferences.Get("CurrentLang", string.Empty) == "zh-CN" ? new CultureInfo("zh-CN") : new CultureInfo("en-US"); ;
            }
            else
            {
                // Any Chinese device locale maps to zh-CN; every other language gets en-US.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "zh" ? new CultureInfo("zh-CN") : new CultureInfo("en-US");
            }

            // Registers the Syncfusion license key.
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            // Set the culture before this call so resources loaded from XAML use the chosen
            // language.
            InitializeComponent();

            MainPage = new AppShell();
        }
    }
}
