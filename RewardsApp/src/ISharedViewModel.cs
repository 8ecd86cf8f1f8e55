using Xamarin.Forms.Internals;

namespace RewardsApp
{
    /// <summary>
    /// Marks a view model that the DependencyResolver exports as shared: every page that asks for
    /// it gets the same instance.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface ISharedViewModel
    {
    }
}
