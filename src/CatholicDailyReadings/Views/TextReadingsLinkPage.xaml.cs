/*
 * Shows the daily readings list bound to the injected view model and opens readings when an item
 * is selected. The selection is cleared after construction, on each appearance and after a date
 * change, so picking the same reading again still raises SelectionChanged.
 */
using CatholicDailyReadings.Converters;
using CatholicDailyReadings.ViewModels;

using ValroTra.Essentials.Ads.MAUI;
using CatholicDailyWebApi.Client;
using CatholicDailyReadings.Library.Resources;
using Microsoft.Extensions.Logging;

namespace CatholicDailyReadings.Views;

public partial class TextReadingsLinkPage : ContentPage
{
    private readonly ILogger _logger;
    private readonly TextReadingsViewModel _viewModel;

    public TextReadingsLinkPage(ILogger logger, TextReadingsViewModel viewModel)
    {
        InitializeComponent();

        _logger = logger;

        _viewModel = viewModel;

        BindingContext = _viewModel;

        Title = AppResources.TitleDailyReadings;

        this.readingsCollection.SelectionChanged += TextReadingCollection_SelectionChanged;
        this.datePicker.DateSelected += DatePicker_DateSelected_Async;

        this.readingsCollection.SelectedItem = null;

    }

    /// <summary>
    /// Clears the selection only after the view model's refresh for the new date has been awaited.
    /// </summary>
    private async void DatePicker_DateSelected_Async(object? sender, DateChangedEventArgs e)
    {
        await _viewModel.RefreshAsync();
        this.readingsCollection.SelectedItem = null;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        _logger.LogInformation("TextReadingsLinkPage");

        this.readingsCollection.SelectedItem = null;

    }

    private void TextReadingCollection_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {

        // A cleared or null selection makes this comparison false, so resetting SelectedItem
        // elsewhere never opens readings.
        if (e.CurrentSelection?.Count > 0)
        {
            _viewModel.OpenReadingsCommand.Execute(null);
        }
    }
}
