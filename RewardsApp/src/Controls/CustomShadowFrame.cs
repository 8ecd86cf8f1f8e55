/*
 * Declares five double-valued bindable properties on a Frame subclass for a platform renderer to
 * read; the class itself draws nothing and only stores the values in the BindableObject property
 * system. All of them default to 0, so a frame that sets none has zero border width, radius,
 * shadow offset and opacity.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RewardsApp.Controls
{
    /// <summary>
    /// A frame whose border width and shadow the platform renderer draws.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CustomShadowFrame : Frame
    {
        /// <summary>
        /// The default must be the double literal 0d: BindableProperty.Create checks the default
        /// against the double return type, and an int 0 would make type initialisation throw.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(CustomShadowFrame), 0d);

        public static readonly BindableProperty RadiusProperty = BindableProperty.Create(nameof(Radius), typeof(double), typeof(CustomShadowFrame), 0d);

        /// <summary>
        /// The name is spelled ShadowOffSetHeight, unlike ShadowOffsetWidth, and nameof binds the
        /// registered name to that spelling, so XAML and bindings must use it exactly as written.
        /// </summary>
        public static readonly BindableProperty ShadowOffSetHeightProperty = BindableProperty.Create(nameof(ShadowOffSetHeight), typeof(double), typeof(CustomShadowFrame), 0d);

        public static readonly BindableProperty ShadowOffsetWidthProperty = BindableProperty.Create(nameof(ShadowOffsetWidth), typeof(double), typeof(CustomShadowFrame), 0d);

        public static readonly BindableProperty ShadowOpacityProperty = BindableProperty.Create(nameof(ShadowOpacity), typeof(double), typeof(CustomShadowFrame), 0d);

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        /// <summary>
        /// Radius is a separate double property and is not Frame's CornerRadius, so setting one
        /// leaves the other unchanged.
        /// </summary>
        public double Radius
        {
            get => (double)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }

        public double ShadowOffSetHeight
        {
            get => (double)GetValue(ShadowOffSetHeightProperty);
            set => SetValue(ShadowOffSetHeightProperty, value);
        }

        public double ShadowOffsetWidth
        {
            get => (double)GetValue(ShadowOffsetWidthProperty);
            set => SetValue(ShadowOffsetWidthProperty, value);
        }

        /// <summary>
        /// Each accessor goes through GetValue and SetValue, so styles and bindings can set these
        /// values and change notifications reach any listener.
        /// </summary>
        public double ShadowOpacity
        {
            get => (double)GetValue(ShadowOpacityProperty);
            set => SetValue(ShadowOpacityProperty, value);
        }
    }
}
