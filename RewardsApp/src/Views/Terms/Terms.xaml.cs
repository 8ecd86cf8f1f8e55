/*
 * Shows the localized terms text as multi-line text in a label on a Xamarin.Forms page.
 */
namespace RewardsApp.Views.Terms
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Terms : ContentPage
    {
        public Terms()
        {
            InitializeComponent();
            // InitializeComponent must run first because it assigns termsLabel; each "|" in the
            // resource text becomes a platform newline.
            termsLabel.Text = RewardsApp.Resources.Language.TermsContent.Replace("|", System.Environment.NewLine);

        }

    }
}
