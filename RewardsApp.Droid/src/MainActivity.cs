using System;
using HeadlessForms;
using Xamarin.Forms;

namespace RewardsApp.Droid
{
    /// <summary>
    /// Does the phone's part of starting the app, as the Android head's activity does: the
    /// platform comes up, the platform services are registered, then the app is created and
    /// started.
    /// </summary>
    public static class MainActivity
    {
        public static App Start()
        {
            HeadlessPlatform.Init();
            DependencyService.Register<IPhotoPickerService, PhotoPickerService>();

            return (App)HeadlessPlatform.Start(() => new App());
        }

        /// <summary>
        /// Prints the Shell's current route and page title, then stays up until the input closes.
        /// </summary>
        public static void Main()
        {
            Start();
            Console.WriteLine($"ROUTE {Shell.Current?.CurrentState?.Location}");
            Console.WriteLine($"TITLE {Shell.Current?.CurrentPage?.Title}");

            while (Console.ReadLine() != null)
            {
            }
        }
    }
}
