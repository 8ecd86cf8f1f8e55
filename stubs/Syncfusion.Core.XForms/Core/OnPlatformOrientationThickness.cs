// Stand-in for Syncfusion's Xamarin.Forms OnPlatformOrientationThickness helper
// (Syncfusion.Core.XForms), written for the RewardsApp project; not Syncfusion's code.
using Xamarin.Forms;

namespace Syncfusion.XForms.Core
{
    /// <summary>
    /// A thickness per device kind and orientation. Used as a Thickness value it gives
    /// <see cref="PhonePortrait"/>, as the app runs on a phone in portrait.
    /// </summary>
    public class OnPlatformOrientationThickness
    {
        /// <summary>
        /// Thickness on a phone in portrait.
        /// </summary>
        public Thickness PhonePortrait { get; set; }

        /// <summary>
        /// Thickness on a phone in landscape.
        /// </summary>
        public Thickness PhoneLandscape { get; set; }

        /// <summary>
        /// Thickness on a tablet in portrait.
        /// </summary>
        public Thickness TabletPortrait { get; set; }

        /// <summary>
        /// Thickness on a tablet in landscape.
        /// </summary>
        public Thickness TabletLandscape { get; set; }

        /// <summary>
        /// Thickness on a desktop.
        /// </summary>
        public Thickness Desktop { get; set; }

        /// <summary>
        /// Gives the phone-portrait thickness (zero for null).
        /// </summary>
        public static implicit operator Thickness(OnPlatformOrientationThickness value)
        {
            return value?.PhonePortrait ?? default(Thickness);
        }
    }
}
