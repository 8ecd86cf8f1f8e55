/*
 * A resource dictionary whose entries are defined in compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
 
namespace RewardsApp.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Styles : ResourceDictionary
    {
        public Styles()
        {
            // Loads the entries from XAML; without this call the dictionary stays empty.
            InitializeComponent();
        }
        
    }
}
