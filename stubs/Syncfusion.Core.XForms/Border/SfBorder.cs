// Stand-in for Syncfusion's Xamarin.Forms SfBorder control (Syncfusion.Core.XForms), written for
// the RewardsApp project; not Syncfusion's code.
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    /// <summary>
    /// A content view with a border colour, width and corner radius. The border values are stored
    /// for styles and bindings; the content is shown as in a ContentView.
    /// </summary>
    public class SfBorder : ContentView
    {
        /// <summary>
        /// Bindable property of <see cref="BorderColor"/>.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfBorder), Color.Default);

        /// <summary>
        /// Bindable property of <see cref="BorderWidth"/>.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SfBorder), 1d);

        /// <summary>
        /// Bindable property of <see cref="CornerRadius"/>.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfBorder), default(Thickness));

        /// <summary>
        /// Colour of the border.
        /// </summary>
        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>
        /// Width of the border.
        /// </summary>
        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        /// <summary>
        /// Corner radii (top-left, top-right, bottom-right, bottom-left), e.g. "4" or "0,0,10,10".
        /// </summary>
        public Thickness CornerRadius
        {
            get => (Thickness)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
