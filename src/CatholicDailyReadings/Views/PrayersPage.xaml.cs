/*
 * Shows the prayer list bound to the injected view model and opens the detail route when a prayer
 * is selected, clearing the selection each time the page appears.
 */
using CatholicDailyReadings.ViewModels;
using Microsoft.Extensions.Logging;
using Library = CatholicDailyReadings.Library.Resources;

namespace CatholicDailyReadings.Views;

public partial class PrayersPage : ContentPage
{
    #region Fields

    private readonly ILogger _logger;
    private readonly PrayersViewModel _viewModel;

    #endregion

    #region Constructors

    public PrayersPage(
        ILogger logger,
        PrayersViewModel viewModel
    )
    {
        InitializeComponent();

        _logger = logger;
        _viewModel = viewModel;

        BindingContext = _viewModel;
        Title = Library.Resources.AppResources.TitlePrayers;

        prayerCollection.SelectionChanged += PrayerCollection_SelectionChanged_Async;
        prayerCollection.SelectedItem = null;
    }

    #endregion

    #region Overrides

    protected override void OnAppearing()
    {
        base.OnAppearing();

        _logger.LogInformation("PrayersPage");

        // fire off server call to start it loading
        // only on first time
        if (_viewModel.SelectedPrayer == null)
        {
            // Runs only while the view model has no selected prayer, so setting the refresh
            // indicator here starts loading on the first visit but not on later returns.
            refreshView.IsRefreshing = true;
        }

        // Clearing the selection lets the same prayer be tapped again and still raise
        // SelectionChanged.
        prayerCollection.SelectedItem = null;
    }

    #endregion

    #region Methods

    /// <summary>
    /// On selection of a prayer, go to its details page.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void PrayerCollection_SelectionChanged_Async(object? sender, SelectionChangedEventArgs e)
    {
        // Clearing the selection also raises SelectionChanged with an empty list; this check stops
        // that from navigating.
        if (e.CurrentSelection?.Count > 0)
        {
            await Shell.Current.GoToAsync("prayers/detail");
        }
    }

    #endregion
}
