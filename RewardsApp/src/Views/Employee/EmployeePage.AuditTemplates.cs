/*
 * Builds the row templates for two audit lists: one shows a bound RealName beside an Ssn, the
 * other a bound Title above a Description. Each template factory runs once for every row it
 * builds, creating a fresh view tree that ends with a separator. The bold labels follow their
 * theme colour key through a dynamic resource. The secondary labels read a Color once through
 * FindResource, which checks the page before the application.
 */
using RewardsApp.Resources;

using Syncfusion.ListView.XForms;
using System;
using System.ComponentModel;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RewardsApp.Views.Employee
{
    public partial class EmployeePage : ContentPage
    {
        private static readonly IDependencyResolver resolver = DependencyResolver.Instance;
        private void ordersTab_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Bindings go by property name, so the bound item must expose RealName and Ssn, and a
        /// failed binding leaves the label blank rather than throwing.
        /// </summary>
        private DataTemplate CreateRealNameAuditingTemplate()
        {
            return new DataTemplate(() =>
            {
                var nameLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                nameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                nameLabel.SetBinding(Label.TextProperty, "RealName");
                nameLabel.FontAttributes = FontAttributes.Bold;

                var ssnLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                // This colour is read once when the row is built, so later changes to the key
                // don't reach it, and the cast throws if the key holds something other than a
                // Color.
                ssnLabel.TextColor = (Color)FindResource("Gray-700");
                ssnLabel.SetBinding(Label.TextProperty, "Ssn");

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 20
                };
                row.Children.Add(nameLabel);
                row.Children.Add(ssnLabel);

                var root = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 10
                };
                root.Children.Add(row);
                root.Children.Add(CreateSeparator());
                return root;
            });
        }

        /// <summary>
        /// Here the title and description stack vertically with default spacing.
        /// </summary>
        private DataTemplate CreateAuditingBountyTemplate()
        {
            return new DataTemplate(() =>
            {
                var titleLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                titleLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleLabel.FontAttributes = FontAttributes.Bold;

                var descriptionLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                descriptionLabel.TextColor = (Color)FindResource("Gray-700");
                descriptionLabel.SetBinding(Label.TextProperty, "Description");

                var content = new StackLayout();
                content.Children.Add(titleLabel);
                content.Children.Add(descriptionLabel);

                var root = new StackLayout();
                root.Children.Add(content);
                root.Children.Add(CreateSeparator());
                return root;
            });
        }

        /// <summary>
        /// A separate instance is returned on each call because a view can have only one parent.
        /// </summary>
        private static BoxView CreateSeparator()
        {
            return new BoxView
            {
                Color = Color.Gray,
                HeightRequest = 1,
                Opacity = 0.5,
                HorizontalOptions = LayoutOptions.Fill
            };
        }

        /// <summary>
        /// Page resources win over application ones with the same key, and if neither has the key,
        /// the application dictionary's indexer throws.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
