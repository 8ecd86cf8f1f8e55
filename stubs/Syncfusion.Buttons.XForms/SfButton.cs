// Stand-in for Syncfusion's Xamarin.Forms SfButton control (Syncfusion.Buttons.XForms), written for
// the RewardsApp project; not Syncfusion's code.
using System;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// A button drawn as a bordered box. Unless the app sets Content, it shows a Label whose text
    /// and font follow the button. A TapGestureRecognizer in GestureRecognizers raises
    /// <see cref="Clicked"/> when tapped while the button is enabled.
    /// </summary>
    public class SfButton : SfBorder
    {
        /// <summary>
        /// The border colour property (the same one as SfBorder's).
        /// </summary>
        public static readonly new BindableProperty BorderColorProperty = SfBorder.BorderColorProperty;

        /// <summary>
        /// The border width property (the same one as SfBorder's).
        /// </summary>
        public static readonly new BindableProperty BorderWidthProperty = SfBorder.BorderWidthProperty;

        /// <summary>
        /// The corner radius property (the same one as SfBorder's, so styles may use either).
        /// </summary>
        public static readonly new BindableProperty CornerRadiusProperty = SfBorder.CornerRadiusProperty;

        /// <summary>
        /// Bindable property of <see cref="BackgroundGradient"/>.
        /// </summary>
        public static readonly BindableProperty BackgroundGradientProperty =
            BindableProperty.Create(nameof(BackgroundGradient), typeof(SfGradientBrush), typeof(SfButton), null);

        /// <summary>
        /// Bindable property of <see cref="FontFamily"/>.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfButton), null);

        /// <summary>
        /// Bindable property of <see cref="FontSize"/>.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfButton), 14d);

        /// <summary>
        /// Bindable property of <see cref="HorizontalTextAlignment"/>.
        /// </summary>
        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(SfButton), TextAlignment.Center);

        /// <summary>
        /// Bindable property of <see cref="TextColor"/>.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfButton), Color.Default);

        /// <summary>
        /// Bindable property of <see cref="Text"/>.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfButton), null);

        /// <summary>
        /// Bindable property of <see cref="VerticalTextAlignment"/>.
        /// </summary>
        public static readonly BindableProperty VerticalTextAlignmentProperty =
            BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(SfButton), TextAlignment.Center);

        /// <summary>
        /// Creates a button showing its text in a Label.
        /// </summary>
        public SfButton()
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            label.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding(nameof(HorizontalTextAlignment), source: this));
            label.SetBinding(Label.VerticalTextAlignmentProperty, new Binding(nameof(VerticalTextAlignment), source: this));
            Content = label;

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (IsEnabled)
                {
                    Clicked?.Invoke(this, EventArgs.Empty);
                }
            };
            GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Raised when the enabled button is tapped; the sender is the button.
        /// </summary>
        public event EventHandler<EventArgs> Clicked;

        /// <summary>
        /// Corner radii of the button.
        /// </summary>
        public new Thickness CornerRadius
        {
            get => (Thickness)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// Border width of the button.
        /// </summary>
        public new double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        /// <summary>
        /// Border colour of the button.
        /// </summary>
        public new Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>
        /// Text shown by the button.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Colour of the text.
        /// </summary>
        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// Font family of the text.
        /// </summary>
        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        /// <summary>
        /// Font size of the text.
        /// </summary>
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// Horizontal alignment of the text.
        /// </summary>
        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        /// <summary>
        /// Vertical alignment of the text.
        /// </summary>
        public TextAlignment VerticalTextAlignment
        {
            get => (TextAlignment)GetValue(VerticalTextAlignmentProperty);
            set => SetValue(VerticalTextAlignmentProperty, value);
        }

        /// <summary>
        /// Gradient painted behind the content. Stored only.
        /// </summary>
        public SfGradientBrush BackgroundGradient
        {
            get => (SfGradientBrush)GetValue(BackgroundGradientProperty);
            set => SetValue(BackgroundGradientProperty, value);
        }
    }
}
