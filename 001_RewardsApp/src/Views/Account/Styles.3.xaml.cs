using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Account {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Styles : ResourceDictionary {
        /// <summary>
        /// Styles in the compiled markup exist only after InitializeComponent runs.
        /// </summary>
        public Styles() {
            InitializeComponent();
        }
    }
}
