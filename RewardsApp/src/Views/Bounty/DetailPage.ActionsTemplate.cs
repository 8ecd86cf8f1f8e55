/*
 * Builds the action area shown below a bounty's detail content, as a control template for the
 * detail page. LoadDataTemplate stacks a ContentPresenter over three panels, each separated by a
 * thin divider: accept the bounty, view accepters, and a pair of audit pass/reject buttons. Each
 * panel's visibility follows a flag on the page's view model, read through a template binding.
 * Each button's click is routed to a handler on the root page. FindStaticResource resolves styles
 * and converters first from parentValues and then from the application resources, and returns null
 * when neither holds the key.
 */
#pragma warning disable 1591

using RewardsApp.Resources;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Bounty {
    public partial class DetailPage : ContentPage {

        private sealed partial class ActionsTemplate {

            /// <summary>
            /// Searched in array order by FindStaticResource, and the first dictionary that holds
            /// the key wins; null means only application resources are consulted.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Page whose click handlers the buttons attach to; it must be set before
            /// LoadDataTemplate runs, because the handlers are read from it while the tree is
            /// built.
            /// </summary>
            internal DetailPage root;

            internal object LoadDataTemplate() {
                StackLayout layout = new StackLayout();
                // Gives the template tree its own name scope, so element names inside it are
                // resolved separately from the page's names.
                Xamarin.Forms.Internals.NameScope.SetNameScope(layout, new Xamarin.Forms.Internals.NameScope());
                layout.SetValue(StackLayout.SpacingProperty, 0.0);
                // Dynamic resource references are re-read when the resource value changes, unlike
                // the values fetched once through FindStaticResource.
                layout.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

                // The presenter shows the page's own content above the action panels, and
                // StartAndExpand lets it take the remaining height.
                ContentPresenter presenter = new ContentPresenter();
                presenter.SetValue(View.VerticalOptionsProperty, LayoutOptions.StartAndExpand);
                layout.Children.Add(presenter);

                StackLayout acceptPanel = new StackLayout();
                // A TemplateBinding resolves against the templated page, so this reads
                // ShowAcceptButton from the page's view model rather than from the panel's
                // context.
                acceptPanel.SetBinding(VisualElement.IsVisibleProperty, CreateTemplateBinding("BindingContext.ShowAcceptButton"));

                BoxView acceptSeparator = new BoxView();
                acceptSeparator.SetValue(VisualElement.HeightRequestProperty, 1.0);
                acceptSeparator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
                acceptPanel.Children.Add(acceptSeparator);

                SfButton acceptButton = new SfButton();
                // The path is an indexer key on the translator, so the text comes from the
                // translator's entry for that key.
                acceptButton.SetBinding(SfButton.TextProperty, new Binding("[ApplyBounty]", source: Translator.Instance));
                acceptButton.SetValue(View.MarginProperty, new Thickness(0, 4, 0, 6));
                acceptButton.SetValue(VisualElement.WidthRequestProperty, 245.0);
                acceptButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
                acceptButton.SetDynamicResource(SfButton.BorderColorProperty, "PrimaryColor");
                acceptButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                acceptButton.Style = (Style)FindStaticResource("SfButtonStyle");
                // A plain Binding resolves against the button's inherited BindingContext; through
                // the negate converter the button is disabled while IsBusy is true and enabled
                // otherwise.
                acceptButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: (IValueConverter)FindStaticResource("BooleanNegateConverter")));
                acceptButton.Clicked += root.BountyAcceptButtonClicked;
                acceptPanel.Children.Add(acceptButton);
                layout.Children.Add(acceptPanel);

                StackLayout acceptersPanel = new StackLayout();
                acceptersPanel.SetBinding(VisualElement.IsVisibleProperty, CreateTemplateBinding("BindingContext.ShowViewAcceptionButton"));

                BoxView acceptersSeparator = new BoxView();
                acceptersSeparator.SetValue(VisualElement.HeightRequestProperty, 1.0);
                acceptersSeparator.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
                acceptersPanel.Children.Add(acceptersSeparator);

                SfButton acceptersButton = new SfButton();
                acceptersButton.SetBinding(SfButton.TextProperty, new Binding("[ViewAccepters]", source: Translator.Instance));
                acceptersButton.SetValue(View.MarginProperty, new Thickness(0, 4, 0, 6));
                acceptersButton.SetValue(VisualElement.WidthRequestProperty, 245.0);
                acceptersButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
                acceptersButton.SetDynamicResource(SfButton.BorderColorProperty, "PrimaryColor");
                acceptersButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                acceptersButton.Style = (Style)FindStaticResource("SfButtonStyle");
                acceptersButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: (IValueConverter)FindStaticResource("BooleanNegateConverter")));
                acceptersButton.Clicked += root.CheckAcceptersButtonClicked;
                acceptersPanel.Children.Add(acceptersButton);
                layout.Children.Add(acceptersPanel);

                StackLayout auditPanel = new StackLayout();
                // All three panels are independent, so any combination of them can be visible at
                // once, depending on the three flags.
                auditPanel.SetBinding(VisualElement.IsVisibleProperty, CreateTemplateBinding("BindingContext.ShowAuditButtons"));

                StackLayout auditButtons = new StackLayout();
                auditButtons.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                auditButtons.SetValue(StackLayout.SpacingProperty, 12.0);
                auditButtons.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);

                // The pass and reject buttons sit side by side with 12 units between them, each 80
                // wide, centred as a pair.
                SfButton auditPassButton = new SfButton();
                auditPassButton.SetBinding(SfButton.TextProperty, new Binding("[AuditPass]", source: Translator.Instance));
                auditPassButton.Style = (Style)FindStaticResource("SfButtonStyle");
                auditPassButton.SetValue(View.MarginProperty, new Thickness(0, 4, 0, 6));
                auditPassButton.BackgroundColor = (Color)FindStaticResource("PrimaryColor");
                auditPassButton.SetValue(VisualElement.WidthRequestProperty, 80.0);
                auditPassButton.Clicked += root.BountyAuditPass;
                auditButtons.Children.Add(auditPassButton);

                SfButton auditRejectButton = new SfButton();
                auditRejectButton.SetBinding(SfButton.TextProperty, new Binding("[AuditReject]", source: Translator.Instance));
                auditRejectButton.Style = (Style)FindStaticResource("SfButtonStyle");
                auditRejectButton.SetValue(View.MarginProperty, new Thickness(0, 4, 0, 6));
                auditRejectButton.SetValue(VisualElement.WidthRequestProperty, 80.0);
                auditRejectButton.Clicked += root.BountyAuditFail;
                auditButtons.Children.Add(auditRejectButton);

                auditPanel.Children.Add(auditButtons);
                layout.Children.Add(auditPanel);
                // Children run top to bottom: presenter, accept panel, accepters panel, then audit
                // panel.
                return layout;
            }

            private static BindingBase CreateTemplateBinding(string path) {
                // TemplateBinding paths start from the templated parent, which is why callers
                // prefix them with BindingContext.
                return new TemplateBinding(path);
            }

            private object FindStaticResource(string key) {
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        // An entry may be a ResourceDictionary itself or a VisualElement whose
                        // Resources are searched; any other object, or an element without
                        // resources, is skipped.
                        ResourceDictionary resources = parent as ResourceDictionary ?? (parent as VisualElement)?.Resources;
                        if (resources != null && resources.TryGetValue(key, out object value))
                            return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;
                // On a miss the callers' reference casts yield null, so a style or converter is
                // simply left unset.
                return null;
            }
        }
    }
}

#pragma warning restore 1591
