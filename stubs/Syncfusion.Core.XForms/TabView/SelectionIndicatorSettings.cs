// Stand-in for Syncfusion's Xamarin.Forms SfTabView control (Syncfusion.SfTabView.XForms), written
// for the RewardsApp project; not Syncfusion's code.
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    /// <summary>
    /// Look of the line marking the selected tab. Data holder only.
    /// </summary>
    public class SelectionIndicatorSettings : BindableObject
    {
        /// <summary>
        /// Bindable property of <see cref="Color"/>.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SelectionIndicatorSettings), Color.Default);

        /// <summary>
        /// Bindable property of <see cref="StrokeThickness"/>.
        /// </summary>
        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SelectionIndicatorSettings), 2d);

        /// <summary>
        /// Colour of the indicator.
        /// </summary>
        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        /// <summary>
        /// Thickness of the indicator line.
        /// </summary>
        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }
    }

    /// <summary>
    /// Where the tab headers sit.
    /// </summary>
    public enum TabHeaderPosition
    {
        Top,
        Bottom
    }
}
