// Stand-in for Syncfusion's Xamarin.Forms SfTabView control (Syncfusion.SfTabView.XForms), written
// for the RewardsApp project; not Syncfusion's code.
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    /// <summary>
    /// One tab of an <see cref="SfTabView"/>: a header title and the content shown while the tab is
    /// selected. The content is the item's child, so it inherits the item's BindingContext.
    /// </summary>
    public class SfTabItem : ContentView
    {
        /// <summary>
        /// Bindable property of the tab's content (the ContentView one).
        /// </summary>
        public static readonly new BindableProperty ContentProperty = ContentView.ContentProperty;

        /// <summary>
        /// Bindable property of <see cref="Title"/>.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(SfTabItem), null);

        /// <summary>
        /// Bindable property of <see cref="TitleFontColor"/>.
        /// </summary>
        public static readonly BindableProperty TitleFontColorProperty =
            BindableProperty.Create(nameof(TitleFontColor), typeof(Color), typeof(SfTabItem), Color.Default);

        /// <summary>
        /// Bindable property of <see cref="TitleFontSize"/>.
        /// </summary>
        public static readonly BindableProperty TitleFontSizeProperty =
            BindableProperty.Create(nameof(TitleFontSize), typeof(double), typeof(SfTabItem), 14d);

        /// <summary>
        /// Bindable property of <see cref="SelectionColor"/>.
        /// </summary>
        public static readonly BindableProperty SelectionColorProperty =
            BindableProperty.Create(nameof(SelectionColor), typeof(Color), typeof(SfTabItem), Color.Default);

        private static readonly BindableProperty TitleFontFamilyProperty =
            BindableProperty.Create(nameof(TitleFontFamily), typeof(string), typeof(SfTabItem), null);

        /// <summary>
        /// Text of the tab header.
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Header text colour while the tab is not selected.
        /// </summary>
        public Color TitleFontColor
        {
            get => (Color)GetValue(TitleFontColorProperty);
            set => SetValue(TitleFontColorProperty, value);
        }

        /// <summary>
        /// Header font size.
        /// </summary>
        public double TitleFontSize
        {
            get => (double)GetValue(TitleFontSizeProperty);
            set => SetValue(TitleFontSizeProperty, value);
        }

        /// <summary>
        /// Header text colour while the tab is selected.
        /// </summary>
        public Color SelectionColor
        {
            get => (Color)GetValue(SelectionColorProperty);
            set => SetValue(SelectionColorProperty, value);
        }

        /// <summary>
        /// Header font family.
        /// </summary>
        public string TitleFontFamily
        {
            get => (string)GetValue(TitleFontFamilyProperty);
            set => SetValue(TitleFontFamilyProperty, value);
        }
    }
}
