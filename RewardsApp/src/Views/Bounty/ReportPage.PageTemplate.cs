/*
 * Builds a report page's control-template layout: a stack holding a translated subject heading, a
 * one-unit divider and a ContentPresenter for the page's own content, with colours taken from
 * dynamic resources. The heading font is looked up first in the page's resources, then in the
 * application's.
 */
using RewardsApp.Controls;
using RewardsApp.Resources;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RewardsApp.Views.Bounty
{
    public partial class ReportPage : ContentPage
    {
		private readonly static IDependencyResolver resolver;
		
		static ReportPage() => ReportPage.resolver = DependencyResolver.Instance;
		
		private View CreateReportTemplateContent()
		{
			var layout = new StackLayout
			{
				Spacing = 0
			};
			layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");
			
			var subjectLabel = new Label
			{
				FontSize = 16,
				Margin = new Thickness(0, 20),
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			// The indexer path looks up the key "ReportSubject" on Translator.Instance rather than
			// on the page's BindingContext.
			subjectLabel.SetBinding(Label.TextProperty, new Binding("[ReportSubject]", source: Translator.Instance));
			subjectLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
			// If the font resource is absent, the label keeps its default font. The cast throws if
			// the resource is not an OnPlatform<string>.
			if (TryFindResource("Montserrat-Medium", out var fontFamily))
			{
				subjectLabel.FontFamily = (OnPlatform<string>)fontFamily;
			}
			layout.Children.Add(subjectLabel);
			
			var divider = new BoxView
			{
				HeightRequest = 1
			};
			divider.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
			layout.Children.Add(divider);
			
			// The templated page's Content is shown here, below the divider.
			layout.Children.Add(new ContentPresenter());
			
			return layout;
		}
		
		/// <summary>
		/// A key found in the page's resources takes precedence over the same key in the
		/// application's resources.
		/// </summary>
		private bool TryFindResource(string key, out object value)
		{
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return true;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return true;
			}
			// The out parameter must be assigned before returning when neither dictionary holds
			// the key.
			value = null;
			return false;
		}
	}
}
