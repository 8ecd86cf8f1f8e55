/*
 * Handles view-model updates for a bounty detail page by showing errors, navigating back or
 * rebuilding the toolbar. Any BindingContext change is undone by pointing it back at
 * DetailViewModel. The change handler runs on the main thread. An ErrorMessage change shows an
 * alert if the message is non-empty; an empty message sends an audit-sourced page back. Any other
 * property rebuilds the toolbar from the bounty's reported flag and status, and from whether the
 * logged-in user is the publisher.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RewardsApp.Models;
using RewardsApp.ViewModels.Bounty;
using RewardsApp.Resources;
using System.ComponentModel;

namespace RewardsApp.Views.Bounty
{
    public partial class DetailPage : ContentPage
    {
        protected override void OnPropertyChanged(string propertyName = null)
        {

            base.OnPropertyChanged(propertyName);

            // Only reacts to a BindingContext change, so other property notifications pass through
            // untouched.
            if (propertyName == BindingContextProperty.PropertyName)
            {
                // Whatever context was assigned is replaced with DetailViewModel. A bindable
                // property ignores assigning its current value, so this does not loop.
                BindingContext = DetailViewModel;
            }
        }

        private void DetailViewModelPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            // Alerts, navigation and toolbar edits are UI work, so the whole handler is marshalled
            // to the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                switch (e.PropertyName)
                {
                    case "ErrorMessage":

                        // Reads the current value from the view model rather than the event args,
                        // which carry only the property name.
                        var error = DetailViewModel.ErrorMessage;

                        if (!string.IsNullOrEmpty(error))
                        {

                            await DisplayAlert(Language.OperationFailed, error, Language.GotIt);

                        }
                        else
                        {
                            // An empty error message after an operation is treated as success.
                            // Only a page opened with src "audit" goes back on it, and only while it
                            // is the page shown; other sources stay put.
                            if (String.Equals(this.Source, "audit") && Shell.Current.CurrentPage == this)
                            {
                                // In Shell routing, ".." pops one level back to the previous page.
                                await Shell.Current.GoToAsync("..");
                            }
                        }
                        break;

                    default:

                        // The toolbar is rebuilt from scratch on every non-error property change;
                        // clearing first stops items piling up across repeated notifications.
                        this.ToolbarItems.Clear();

                        var bountyInfo = DetailViewModel.BountyInfo;
                        var publisher = DetailViewModel.BountyPublisher;
                        var userId = DetailViewModel.UserId;

                        // Without bounty info the toolbar stays empty.
                        if (bountyInfo != null)
                        {
                            // Comparing with true treats a null Reported the same as false. A
                            // reported bounty gets only the warning icon, with no comments or
                            // report entry.
                            if (bountyInfo.Reported == true)
                            {
                                {
                                    this.ToolbarItems.Add(new ToolbarItem
                                    {
                                        IconImageSource = new FontImageSource
                                        {
                                            FontFamily = Device.RuntimePlatform == Device.Android ? @"UIFontIcons.ttf#UIFontIcons" : "UIFontIcons",
                                            Glyph = "\uE707",
                                            Color = Color.White
                                        },
                                        Order = ToolbarItemOrder.Primary,
                                        Command = new Command(() => { Device.BeginInvokeOnMainThread(async () => { await DisplayAlert(Language.Danger, Language.BountyReportedPrompt, Language.GotIt); }); }, () => true)
                                    });
                                }
                            }
                            else
                            {
                                // A status of "created" or "completed" adds nothing. Any other
                                // status, including null, gets the comments icon and possibly the
                                // report entry.
                                switch (bountyInfo.Status)
                                {
                                    case "created":
                                    case "completed":
                                        break;
                                    default:
                                        {
                                            this.ToolbarItems.Add(new ToolbarItem
                                            {
                                                IconImageSource = new FontImageSource
                                                {
                                                    FontFamily = Device.RuntimePlatform == Device.Android ? @"UIFontIcons.ttf#UIFontIcons" : "UIFontIcons",
                                                    Glyph = "\uE73B",
                                                    Color = Color.White
                                                },
                                                Order = ToolbarItemOrder.Primary,
                                                Command = new Command(async () =>
                                                {
                                                    var curpage = Shell.Current.CurrentPage;
                                                    // Skips navigation when CommentsPage is already
                                                    // showing, so repeated taps do not stack duplicate
                                                    // pages. The match is by type name.
                                                    if (curpage == null || curpage.GetType().Name != "CommentsPage")
                                                    {
                                                        await Shell.Current.GoToAsync("CommentsPage");
                                                    }

                                                })
                                            });
                                        }

                                        // is Login user already same with bounty publisher

                                        {
                                            // A userId that does not parse as a Guid, such as
                                            // null, adds no report entry.
                                            if (Guid.TryParse(userId, out Guid userGuid))
                                            {
                                                // The report entry is offered to anyone except the
                                                // publisher. It is also offered when the publisher
                                                // is unknown; a null publisher Id falls back to the
                                                // Guid default before comparing.
                                                if (publisher == null || publisher.Id.GetValueOrDefault() != userGuid)
                                                {
                                                    // Secondary order places the text item in the
                                                    // overflow menu rather than beside the icons.
                                                    this.ToolbarItems.Add(new ToolbarItem
                                                    {
                                                        Order = ToolbarItemOrder.Secondary,
                                                        Text = Language.ToolbarItemReport,
                                                        Command = new Command(async () =>
                                                        {
                                                            var curpage = Shell.Current.CurrentPage;
                                                            // Same duplicate-page guard as for comments, here
                                                            // for ReportPage.
                                                            if (curpage == null || curpage.GetType().Name != "ReportPage")
                                                            {
                                                                await Shell.Current.GoToAsync("ReportPage");
                                                            }

                                                        })
                                                    });

                                                }
                                            }

                                        }
                                        break;
                                }

                            }
                        }



                        break;
                }
            });
        }

    }
}
