// Stand-in for Syncfusion's Xamarin.Forms SfPicker control (Syncfusion.SfPicker.XForms), written
// for the RewardsApp project; not Syncfusion's code.
using System;

namespace Syncfusion.SfPicker.XForms
{
    /// <summary>
    /// The picker's selection before and after a change (both the current selection for the OK
    /// and Cancel buttons).
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        internal SelectionChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// The selection before.
        /// </summary>
        public object OldValue { get; }

        /// <summary>
        /// The selection after.
        /// </summary>
        public object NewValue { get; }
    }
}
