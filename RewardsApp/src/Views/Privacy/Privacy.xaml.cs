/*
 * Shows a page whose label holds the localized privacy text, with each "|" in that text turned
 * into a line break.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using RewardsApp.Resources;

namespace RewardsApp.Views.Privacy
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Privacy : ContentPage
    {
        public Privacy()
        {
            InitializeComponent();

            // This runs after InitializeComponent, which is what creates privacyLabel from the
            // XAML.
            privacyLabel.Text = Language.PrivacyContent.Replace("|", Environment.NewLine);
        }
    }
}
