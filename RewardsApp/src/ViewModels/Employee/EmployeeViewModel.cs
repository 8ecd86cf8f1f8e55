/*
 * Holds two bindable flags for the employee view models: HasMore gates paging, and
 * ShowEmptyContent switches to the placeholder view.
 */
using Xamarin.Forms.Internals;

namespace RewardsApp.ViewModels.Employee
{
    [Preserve(AllMembers = true)]
    public class EmployeeViewModel : BaseViewModel
    {
        bool hasMore;
        public bool HasMore
        {
            get => hasMore;
            set => SetProperty(ref hasMore, value);
        }

        bool showEmptyContent;
        public bool ShowEmptyContent
        {
            get => showEmptyContent;
            set => SetProperty(ref showEmptyContent, value);
        }
    }
}
