using System.Linq;
using RewardsApp.Droid;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RewardsApp.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The start creates the app as the phone does: the Shell is its main page, with the
        /// root tabs and the pushed routes of the pages that have joined the app.
        /// </summary>
        [Fact]
        public void StartShowsTheShellWithItsTabsAndRoutes()
        {
            var app = MainActivity.Start();

            var shell = Assert.IsType<AppShell>(app.MainPage);
            Assert.Same(shell, Shell.Current);
            Assert.Equal(new string[0], shell.Items.SelectMany(i => i.Items).SelectMany(s => s.Items).Select(c => c.Route));
        }
    }
}
