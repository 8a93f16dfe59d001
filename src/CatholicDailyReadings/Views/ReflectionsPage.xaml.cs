/*
 * Shows the reflections list bound to the view model, scrolls it to today's entry when the view
 * model reports that index, and opens the selected reading's URL in the browser. Each time the
 * page appears it starts a refresh if nothing is selected yet, then clears the list selection so
 * tapping the same item again still raises a selection change.
 */
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.ViewModels;
using Microsoft.Extensions.Logging;

namespace CatholicDailyReadings.Views;

public partial class ReflectionsPage : ContentPage
{
	private readonly ILogger _logger;
    private readonly ReflectionsViewModel _viewModel;

	public ReflectionsPage(ILogger logger, ReflectionsViewModel reflectionsViewModel)
	{
		InitializeComponent();

        _logger = logger;
		_viewModel = reflectionsViewModel;

        Title = AppResources.TitleReflections;
        BindingContext = _viewModel;
        reflectionsCollection.SelectionChanged += ReflectionsCollection_SelectionChanged_Async;
        _viewModel.PropertyChanged += ViewModel_PropertyChanged;
    }

    private void ViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // A negative IndexOfToday is skipped, so no scroll is attempted without a valid position.
        if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName.Equals("IndexOfToday") && _viewModel.IndexOfToday >= 0)
        {
            // Scroll to today's reading.
            reflectionsCollection.ScrollTo(_viewModel.IndexOfToday);
        }
    }

    private async void ReflectionsCollection_SelectionChanged_Async(object? sender, SelectionChangedEventArgs e)
	{

		// Clearing SelectedItem in OnAppearing raises this handler with an empty selection; the
		// count check keeps that from opening a browser.
		if (e.CurrentSelection?.Count > 0 && _viewModel.SelectedReading != null)
		{
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("ViewReflection");
            await Browser.OpenAsync(_viewModel.SelectedReading.Url);
		}
	}

	protected override void OnAppearing()
	{
        base.OnAppearing();
        _logger.LogInformation("ReflectionsPage");

        if (_viewModel.SelectedReading == null)
		{
			// Setting IsRefreshing to true on a RefreshView runs its bound refresh command.
			refreshView.IsRefreshing = true;
		}
		reflectionsCollection.SelectedItem = null;
    }
}
