using RewardsApp.Services;
using RewardsApp.Templates;
using RewardsApp.ViewModels.Bounty;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty
{
    [Preserve(AllMembers = true)]
    [QueryProperty("BountyId", "id")]
    [QueryProperty("Source", "src")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPage : ContentPage
    {
        public DetailPage()
        {
            // Imports are satisfied before the XAML loads, so injected members are set before any
            // bindings run.
            IOC.AggregateContainer.SatisfyImports(this);
            // The dictionary is assigned before InitializeComponent so that "GridCard" already
            // exists when the XAML loads and looks it up.
            Resources = new ResourceDictionary()
            {
                {
                    "GridCard",
                        new DataTemplate(() =>
                        {
                            var image = new Image()
                            {
                                Aspect = Aspect.AspectFill,
                            };
                            // The converter is resolved each time a card is created. The page's
                            // own resources are checked first, then the application's. If neither
                            // defines "RatioToHeightConverter", the application indexer throws.
                            image.SetBinding(HeightRequestProperty, new Binding(nameof(BountyViewModel.Ratio),
                                converter: (IValueConverter)(Resources.TryGetValue("RatioToHeightConverter", out var converter)
                                    ? converter
                                    : Application.Current.Resources["RatioToHeightConverter"])));
                            image.SetBinding(Image.SourceProperty, nameof(BountyViewModel.ImageSource));

                            return new Grid()
                            {
                                Children =
                                {
                                    image,
                                }
                            };
                        })
                }
            };
            InitializeComponent();
        }
    }
}
