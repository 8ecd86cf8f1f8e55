// Stand-in for Syncfusion's Xamarin.Forms SfStepProgressBar control (Syncfusion.SfProgressBar.XForms),
// written for the RewardsApp project; not Syncfusion's code.
using Xamarin.Forms;

namespace Syncfusion.XForms.ProgressBar
{
    /// <summary>
    /// A step progress bar: a StackLayout of <see cref="StepView"/>s, so BindableLayout.ItemsSource
    /// and ItemTemplate (or children) give the steps; Orientation lays them out.
    /// </summary>
    public class SfStepProgressBar : StackLayout
    {
    }

    /// <summary>
    /// One step: its status and its text, shown in a Label.
    /// </summary>
    public class StepView : ContentView
    {
        /// <summary>
        /// Bindable property of <see cref="Status"/>.
        /// </summary>
        public static readonly BindableProperty StatusProperty =
            BindableProperty.Create(nameof(Status), typeof(StepStatus), typeof(StepView), StepStatus.NotStarted);

        /// <summary>
        /// Bindable property of <see cref="PrimaryFormattedText"/>.
        /// </summary>
        public static readonly BindableProperty PrimaryFormattedTextProperty =
            BindableProperty.Create(nameof(PrimaryFormattedText), typeof(FormattedString), typeof(StepView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((StepView)bindable).label.FormattedText = (FormattedString)newValue);

        private readonly Label label;

        /// <summary>
        /// Creates a step with no text.
        /// </summary>
        public StepView()
        {
            label = new Label();
            Content = label;
        }

        /// <summary>
        /// Whether the step is not started, in progress or completed.
        /// </summary>
        public StepStatus Status
        {
            get => (StepStatus)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        /// <summary>
        /// Text of the step; its spans bind against the step's BindingContext.
        /// </summary>
        public FormattedString PrimaryFormattedText
        {
            get => (FormattedString)GetValue(PrimaryFormattedTextProperty);
            set => SetValue(PrimaryFormattedTextProperty, value);
        }
    }

    /// <summary>
    /// State of a step.
    /// </summary>
    public enum StepStatus
    {
        NotStarted,
        InProgress,
        Completed
    }
}
