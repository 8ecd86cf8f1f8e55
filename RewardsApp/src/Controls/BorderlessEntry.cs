/*
 * An Entry subclass with no added behavior, kept whole by the linker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Controls
{
    [Preserve(AllMembers = true)]
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry() : base()
        {
        }
    }
}
