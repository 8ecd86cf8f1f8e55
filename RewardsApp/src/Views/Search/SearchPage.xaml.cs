/*
 * Code-behind for a search page that binds to a SearchViewModel and turns list taps, search bar
 * edits and picker choices into changes on that view model. The constructor builds the view model,
 * the list template and the picker templates, then subscribes to the view model's PropertyChanged
 * so error messages appear as alerts. Picker handlers open and close their pickers and write the
 * chosen value into the matching filter, with some sentinel choices mapped to an empty string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using RewardsApp.Models;
using RewardsApp.Resources;
using RewardsApp.ViewModels.Search;
using RewardsApp.Views.Bounty;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using SelectionChangedEventArgs = Syncfusion.SfPicker.XForms.SelectionChangedEventArgs;

namespace RewardsApp.Views.Search
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        public SearchViewModel SearchViewModel { get; }
        public ClickHandler ClickHandler { get; }
        public SearchPage()
        {
            InitializeComponent();

            SearchViewModel = resolver.GetInstance<SearchViewModel>();
            BindingContext = SearchViewModel;
            ClickHandler = new ClickHandler();

            // Dynamic binding with data shaping lets the list re-apply its sorting and grouping
            // when bound items change.
            this.searchResultsListView.DataSource.IsDynamicBound = true;
            this.searchResultsListView.DataSource.LiveDataUpdateMode = Syncfusion.DataSource.LiveDataUpdateMode.AllowDataShaping;
            // The page is passed as a parent value so each result template can reach it.
            this.searchResultsListView.ItemTemplate = new DataTemplate(new SearchResultTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            this.locationPicker.ItemTemplate = CreatePlaceItemTemplate();
            this.bountyTypePicker.ItemTemplate = CreateBountyTypeItemTemplate();
            this.sortByPicker.ItemTemplate = CreateBountySortTemplate();
            this.tradeTypePicker.ItemTemplate = CreateTradeManagedTitleTemplate();
            // Subscribed last, so alerts only start once the page is fully set up.
            SearchViewModel.PropertyChanged += UpdateUI;
        }

        /// <summary>
        /// Runs on the main thread because PropertyChanged may fire on a background thread and
        /// alerts must be shown from the UI thread; properties other than ErrorMessage are ignored.
        /// </summary>
        void UpdateUI(object sender, PropertyChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                switch (e.PropertyName)
                {
                    case nameof(SearchViewModel.ErrorMessage):
                        var errorMessage = this.SearchViewModel.ErrorMessage;
                        await this.DisplayAlert(Language.OperationFailed, errorMessage, Language.GotIt);
                        break;
                }
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Searches only when there are no results yet, so returning to the page keeps the
            // earlier results instead of searching again.
            if (!this.SearchViewModel.SearchResult.Any() && SearchViewModel.SearchCommand.CanExecute(null))
            {
                SearchViewModel.SearchCommand.Execute(null);
            }
        }

        private void ShowLocationPicker(object sender, EventArgs e)
        {
            this.locationPicker.IsOpen = true;
        }

        /// <summary>
        /// When the first column (province) changes, the second column of Areas is replaced with
        /// that province's cities; Single throws unless exactly one location has that province.
        /// </summary>
        private void LocationSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OldValue is IList values)
            {
                if (e.NewValue is IList newValues && values[0] != newValues[0])
                {
                    this.SearchViewModel.Areas[1] = new ObservableCollection<object>(SharedResources.Locations.Single(x => x.Province == newValues[0] as string).Cities);
                }
            }
        }

        private void LocationSelectionCanceled(object sender, SelectionChangedEventArgs e)
        {
            this.locationPicker.IsOpen = false;
        }

        private void LocationSelectionCompleted(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem holds one entry per picker column; if it is not an
            // ObservableCollection<object>, Location becomes null.
            this.SearchViewModel.Location = this.locationPicker.SelectedItem as ObservableCollection<object>;
            this.locationPicker.IsOpen = false;
        }

        /// <summary>
        /// The equality check avoids setting Query to the value it already has.
        /// </summary>
        private void QueryStringChanged(object sender, EventArgs e)
        {
            var newQuery = (sender as SearchBar).Text;
            if (newQuery != this.SearchViewModel.Query)
            {
                this.SearchViewModel.Query = newQuery;
            }
        }

        /// <summary>
        /// Only a cleared search bar reaches the view model here, so typing alone does not change
        /// Query; non-empty text goes through QueryStringChanged.
        /// </summary>
        private void SearchBarTextChanged(object sender, TextChangedEventArgs e)
        {
            var newQuery = (sender as SearchBar).Text;
            if (String.IsNullOrEmpty(newQuery))
            {
                this.SearchViewModel.Query = newQuery;
            }
        }

        /// <summary>
        /// The navigation is passed to ClickHandler as its click action and then run through Click
        /// with this tap's sender and arguments.
        /// </summary>
        private void NavigateDetail(object sender, ItemTappedEventArgs e)
        {
            ClickHandler.SetClickAction(async (s, ev) =>
            {
                var tapArgs = ev as ItemTappedEventArgs;
                if (tapArgs is not null && tapArgs.ItemData is not null
                    && tapArgs.ItemType == ItemType.Record)
                {
                    var data = tapArgs.ItemData;
                    // The tapped item must have a public Id property holding a Guid; it is read by
                    // reflection because ItemData is typed as object.
                    var id = (Guid)data.GetType().GetProperty("Id").GetValue(data);
                    // For example, an Id of 3f2a… navigates to "DetailPage?id=3f2a…".
                    await Shell.Current.GoToAsync($"{nameof(DetailPage)}?id={id}");
                }
            }).Click(sender, e);

        }

        private void BountyTypeSelectionCancelled(object sender, SelectionChangedEventArgs 	e)
        {
            this.bountyTypePicker.IsOpen = false;
        }

        private void BountyTypeSelected(object sender, SelectionChangedEventArgs e)
        {
            var bountyType = e.NewValue.ToString();
            // The "all" choice is stored as an empty string and any other choice as its own text.
            this.SearchViewModel.BountyType = String.Equals("all", bountyType) ? string.Empty : bountyType;
        }

        private void OpenBountyTypePicker(object sender, EventArgs e)
        {
            this.bountyTypePicker.IsOpen = true;
        }

        private void SortbySelectionCancelled(object sender, SelectionChangedEventArgs e)
        {
            this.sortByPicker.IsOpen = false;
        }

        private void SortbySelected(object sender, SelectionChangedEventArgs e)
        {
            var sortBy = e.NewValue.ToString();
            // "createTime" is stored as an empty string; any other sort key is stored unchanged.
            this.SearchViewModel.SortBy = String.Equals("createTime", sortBy) ? string.Empty: sortBy;
        }

        private void OpenSortbyPicker(object sender, EventArgs e)
        {
            this.sortByPicker.IsOpen = true;
        }

        private void TradeTypeSelectionCancelled(object sender, SelectionChangedEventArgs e)
        {
            this.tradeTypePicker.IsOpen = false;
        }

        private void TradeTypeSelected(object sender, SelectionChangedEventArgs e)
        {
            var tradeType = e.NewValue.ToString();
            // The "all" choice is stored as an empty string, the same mapping used for bounty
            // type.
            this.SearchViewModel.TradeType = String.Equals("all", tradeType) ? string.Empty : tradeType;
        }

        private void OpenTradeTypePicker(object sender, EventArgs e)
        {
            this.tradeTypePicker.IsOpen = true;
        }
    }
}
