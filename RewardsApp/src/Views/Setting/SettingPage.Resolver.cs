/*
 * Adds to the partial SettingPage one static resolver, taken from DependencyResolver.Instance and
 * shared by all page instances.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;

namespace RewardsApp.Views.Setting
{
    public partial class SettingPage : ContentPage
    {
        /// <summary>
        /// Set once during type initialization, so it already holds its value before any
        /// SettingPage constructor runs.
        /// </summary>
        private static readonly IDependencyResolver resolver =  DependencyResolver.Instance;
    }
}
