/*
 * Guards a click callback against repeats: Click runs the action only while no click is being held
 * off, and every call starts an 800 ms delay that clears the flag.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace RewardsApp.Views
{
    [Preserve(AllMembers = true)]
    public class ClickHandler
    {
        private bool hasClicked;
        private Action<object, EventArgs> clickAction;
        public ClickHandler() { }

        public ClickHandler(Action<object, EventArgs> action)
        {
            clickAction = action;
        }

        public ClickHandler SetClickAction(Action<object, EventArgs> action)
        {
            clickAction = action;
            return this;
        }

        public void Click(object s, EventArgs e)
        {
            if (!hasClicked)
            {
                clickAction.Invoke(s, e);
                hasClicked = true;
            }
            // Reset runs on ignored clicks as well, so an earlier delay can re-enable clicks
            // sooner than 800 ms after a later click.
            Reset();
        }

        private async void Reset()
        {
            await Task.Delay(800);
            await Task.Run(() => { hasClicked = false; });
        }
    }
}
