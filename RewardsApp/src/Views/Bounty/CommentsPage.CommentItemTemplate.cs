/*
 * Builds in code the layout for one comment entry: a two-row grid with the commenter's name and a
 * formatted time on top, and the message text in a rounded green frame below, bound to
 * CommenterName, CommentTime and Content on the item. Styles, the colour and the time converter
 * are fetched by key through FindResource, which searches the elements in parentValues before the
 * application's resources. If parentValues is still null when LoadDataTemplate runs, only
 * application-level resources can be found.
 */
namespace RewardsApp.Views.Bounty {
    using Xamarin.Forms;

    public partial class CommentsPage : ContentPage {

        private sealed partial class CommentItemTemplate {

            /// <summary>
            /// Elements whose resource dictionaries are searched in array order; entries that are
            /// not VisualElement are skipped.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate() {
                var grid = new Grid {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(20, 0),
                };
                // Row 0 takes the remaining height while row 1 sizes to the message frame; the two
                // equal star columns split the width between name and time.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var commenterLabel = new Label();
                Grid.SetRow(commenterLabel, 0);
                Grid.SetColumn(commenterLabel, 0);
                commenterLabel.SetBinding(Label.TextProperty, new Binding("CommenterName"));
                commenterLabel.HorizontalTextAlignment = TextAlignment.Start;
                commenterLabel.VerticalTextAlignment = TextAlignment.End;
                commenterLabel.MaxLines = 1;
                commenterLabel.LineBreakMode = LineBreakMode.TailTruncation;
                // FindResource throws when a key is missing, so one absent style stops the whole
                // template from being built.
                commenterLabel.Style = (Style)FindResource("ProfileLabelStyle");
                grid.Children.Add(commenterLabel);

                var timeLabel = new Label();
                Grid.SetRow(timeLabel, 0);
                Grid.SetColumn(timeLabel, 1);
                // The converter turns the bound CommentTime into the displayed text.
                timeLabel.SetBinding(Label.TextProperty, new Binding("CommentTime", converter: (IValueConverter)FindResource("TimeStringConverter")));
                timeLabel.HorizontalOptions = LayoutOptions.End;
                timeLabel.HorizontalTextAlignment = TextAlignment.End;
                timeLabel.VerticalTextAlignment = TextAlignment.Center;
                timeLabel.Style = (Style)FindResource("TimeTextStyle");
                grid.Children.Add(timeLabel);

                var messageFrame = new Frame();
                Grid.SetRow(messageFrame, 1);
                // Spanning both columns gives the message the full width, while HorizontalOptions
                // Start keeps the frame from stretching across it.
                Grid.SetColumnSpan(messageFrame, 2);
                messageFrame.CornerRadius = 10F;
                messageFrame.Margin = new Thickness(0, 0, 0, 15);
                messageFrame.BackgroundColor = (Color)FindResource("Green");
                messageFrame.HorizontalOptions = LayoutOptions.Start;
                messageFrame.Padding = new Thickness(10);

                var messageLabel = new Label();
                messageLabel.SetBinding(Label.TextProperty, new Binding("Content"));
                messageLabel.Style = (Style)FindResource("MessageTextStyle");
                messageFrame.Content = messageLabel;
                grid.Children.Add(messageFrame);

                return grid;
            }

            /// <summary>
            /// Returns the first match, so if the first parent and the application both define
            /// "Green", the parent's value wins.
            /// </summary>
            private object FindResource(string key) {
                object value;
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value)) {
                            return value;
                        }
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                // Reached when no parent and no application dictionary holds the key, including
                // when Application.Current is null.
                throw new System.InvalidOperationException("StaticResource not found for key " + key);
            }
        }
    }
}
