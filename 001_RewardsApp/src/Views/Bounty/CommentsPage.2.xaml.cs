using RewardsApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using RewardsApp.Models;
using RewardsApp.Views;
using Microsoft.Win32;
using RewardsApp.Services;
using Syncfusion.ListView.XForms;
using RewardsApp.Resources;
using RewardsApp.Core.Models.WorkflowModels;

namespace RewardsApp.Views.Bounty
{
	[Preserve(AllMembers = true)]
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentsPage : ContentPage
    {
        
    }
}
