// Stand-in for Syncfusion's Xamarin.Forms SfGradientView control (Syncfusion.Core.XForms), written
// for the RewardsApp project; not Syncfusion's code.
using Xamarin.Forms;

namespace Syncfusion.XForms.Graphics
{
    /// <summary>
    /// A view painted with a gradient brush. The brush is stored for styles and bindings.
    /// </summary>
    public class SfGradientView : View
    {
        /// <summary>
        /// Bindable property holding the view's <see cref="SfGradientBrush"/>.
        /// </summary>
        public static readonly BindableProperty BackgroundBrushProperty =
            BindableProperty.Create(nameof(BackgroundBrush), typeof(SfGradientBrush), typeof(SfGradientView), null);

        /// <summary>
        /// The gradient painting the view.
        /// </summary>
        public SfGradientBrush BackgroundBrush
        {
            get => (SfGradientBrush)GetValue(BackgroundBrushProperty);
            set => SetValue(BackgroundBrushProperty, value);
        }
    }
}
