/*
 * Code-behind for a resource dictionary whose XAML is compiled at build time; the constructor
 * loads its resources through the generated InitializeComponent.
 */
namespace RewardsApp.Themes
{
    using System.CodeDom.Compiler;
    using System.Runtime;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Diagnostics;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class LightTheme : ResourceDictionary
    {
        public LightTheme()
        {
            this.InitializeComponent();
        }
    }
}
