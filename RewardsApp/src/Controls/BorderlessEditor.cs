/*
 * An Editor that asks its layout to measure it again after every text change.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Controls
{
    [Preserve(AllMembers = true)]
    public class BorderlessEditor : Editor
    {
        public BorderlessEditor()
        {
            TextChanged += BorderlessEditor_TextChanged;
        }

        private void BorderlessEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Signals that the control's desired size may have changed with the new text.
            InvalidateMeasure();
        }
    }
}
