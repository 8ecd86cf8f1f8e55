/*
 * Shows one pending real-name audit request and lets the user pass or reject it. Shell supplies
 * the request id through the query, and OnAppearing looks that request up in the view model's
 * AuditingRequests list, binds the page to it and fills the image list. The pass and reject
 * buttons run view model commands with the same id. UpdateUI reports the outcome whenever the view
 * model raises a change for ErrorMessage, and it is attached only while the page is visible.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using RewardsApp.ViewModels.Employee;
using RewardsApp.Models;
using RewardsApp.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RewardsApp.Views.Employee
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty(nameof(RequestId), "id")]
    public partial class RealNameAuditDetailPage : ContentPage
    {
        static readonly IDependencyResolver resolver = DependencyResolver.Instance;
        private readonly RealNameAuditViewModel viewModel;
        private readonly ClickHandler clickHandler;
        /// <summary>
        /// Set by Shell from the "id" query parameter. It is both the lookup key in OnAppearing and
        /// the parameter passed to the audit commands.
        /// </summary>
        public string RequestId { get; set; }

        public RealNameAuditDetailPage()
        {
            InitializeComponent();
            clickHandler = new ClickHandler();
            viewModel = resolver.GetInstance<RealNameAuditViewModel>();
        }

        /// <summary>
        /// Ignores every property except ErrorMessage. An empty or whitespace message counts as
        /// success, so the page shows a success alert and then navigates back one level with "..".
        /// Any other text is shown as the failure reason.
        /// </summary>
        private void UpdateUI(object sender, PropertyChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (string.Equals(e.PropertyName, nameof(viewModel.ErrorMessage)))
                {
                    var message = viewModel.ErrorMessage;
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        await DisplayAlert(Language.OperationSucceeded, Language.RealNameActionSuccess, Language.GotIt);
                        await Shell.Current.GoToAsync("..");
                    }
                    else
                    {
                        await DisplayAlert(Language.OperationFailed, message, Language.GotIt);
                    }
                }
            });
        }

                protected override void OnAppearing()
        {
            base.OnAppearing();
            // Paired with the unsubscribe in OnDisappearing, so repeated appearances never stack
            // duplicate handlers.
            viewModel.PropertyChanged += UpdateUI;
            var request = viewModel.AuditingRequests.FirstOrDefault(x => x.Id == RequestId);
            BindingContext = request;
            // If no request matches RequestId, the binding context stays null and the image list
            // is left unset.
            if (request == null)
            {
                return;
            }
            // Holds two entries, card A first and then card B, each pairing an image with its own
            // ratio.
            imageList.ItemsSource = new List<object>
                {
                    new { ImageSource = request.IdCardA, Ratio = request.RatioA },
                    new { ImageSource = request.IdCardB, Ratio = request.RatioB }
                };
        }

        protected override void OnDisappearing()
        {
            viewModel.PropertyChanged -= UpdateUI;
            base.OnDisappearing();
        }


        private void RealNameAuditPass(object sender, EventArgs e)
        {
            // If CanExecute refuses the id, the page shows a failure alert instead. A successful
            // run reports back later through ErrorMessage and UpdateUI.
            clickHandler.SetClickAction(async (s, args) =>
            {
                if (viewModel.RealNameAuditPassCommand.CanExecute(RequestId))
                {
                    viewModel.RealNameAuditPassCommand.Execute(RequestId);
                }
                else
                {
                    await DisplayAlert(Language.OperationFailed, Language.RealNameCommandCannotExecute, Language.GotIt);
                }
            }).Click(sender,e);
        }

        private void RealNameAuditReject(object sender, EventArgs e)
        {
            clickHandler.SetClickAction(async (s, args) =>
            {
                if (viewModel.RealNameAuditRejectCommand.CanExecute(RequestId))
                {
                    viewModel.RealNameAuditRejectCommand.Execute(RequestId);
                }
                else
                {
                    await DisplayAlert(Language.OperationFailed, Language.RealNameCommandCannotExecute, Language.GotIt);
                }
            }).Click(sender,e);
        }


    }
}
