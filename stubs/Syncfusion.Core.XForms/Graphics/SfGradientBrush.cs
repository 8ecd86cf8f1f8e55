// Stand-in for Syncfusion's Xamarin.Forms gradient brushes (Syncfusion.Core.XForms), written for
// the RewardsApp project; not Syncfusion's code.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.Graphics
{
    /// <summary>
    /// A gradient: an ordered list of colour stops. Data holder only.
    /// </summary>
    public class SfGradientBrush : BindableObject
    {
        /// <summary>
        /// Bindable property of <see cref="GradientStops"/>; each brush gets its own empty list.
        /// </summary>
        public static readonly BindableProperty GradientStopsProperty =
            BindableProperty.Create(nameof(GradientStops), typeof(ObservableCollection<SfGradientStop>), typeof(SfGradientBrush), null,
                defaultValueCreator: bindable => new ObservableCollection<SfGradientStop>());

        /// <summary>
        /// The colour stops.
        /// </summary>
        public ObservableCollection<SfGradientStop> GradientStops
        {
            get => (ObservableCollection<SfGradientStop>)GetValue(GradientStopsProperty);
            set => SetValue(GradientStopsProperty, value);
        }
    }

    /// <summary>
    /// A gradient along the line from <see cref="StartPoint"/> to <see cref="EndPoint"/>, in
    /// relative coordinates.
    /// </summary>
    public class SfLinearGradientBrush : SfGradientBrush
    {
        /// <summary>
        /// Bindable property of <see cref="StartPoint"/>.
        /// </summary>
        public static readonly BindableProperty StartPointProperty =
            BindableProperty.Create(nameof(StartPoint), typeof(Point), typeof(SfLinearGradientBrush), new Point(0, 0));

        /// <summary>
        /// Bindable property of <see cref="EndPoint"/>.
        /// </summary>
        public static readonly BindableProperty EndPointProperty =
            BindableProperty.Create(nameof(EndPoint), typeof(Point), typeof(SfLinearGradientBrush), new Point(1, 0));

        /// <summary>
        /// Start of the gradient line.
        /// </summary>
        public Point StartPoint
        {
            get => (Point)GetValue(StartPointProperty);
            set => SetValue(StartPointProperty, value);
        }

        /// <summary>
        /// End of the gradient line.
        /// </summary>
        public Point EndPoint
        {
            get => (Point)GetValue(EndPointProperty);
            set => SetValue(EndPointProperty, value);
        }
    }

    /// <summary>
    /// One colour of a gradient at a relative offset (0 to 1).
    /// </summary>
    public class SfGradientStop : BindableObject
    {
        /// <summary>
        /// Bindable property of <see cref="Color"/>.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SfGradientStop), Color.Default);

        /// <summary>
        /// Bindable property of <see cref="Offset"/>.
        /// </summary>
        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(double), typeof(SfGradientStop), 0d);

        /// <summary>
        /// Colour of the stop.
        /// </summary>
        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        /// <summary>
        /// Position of the stop along the gradient.
        /// </summary>
        public double Offset
        {
            get => (double)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }
    }
}
