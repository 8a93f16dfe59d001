using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.ViewModels;
using Microsoft.Extensions.Logging;
using System.Web;

namespace CatholicDailyReadings.Views;

/// <summary>
/// Displays a list of online masses and allows user to select one to view.
/// </summary>
public partial class OnlineMassesPage : ContentPage
{
    readonly ILogger _logger;
    readonly OnlineMassesViewModel _viewModel;

    /// <summary>
    /// Creates the page.
    /// </summary>
    /// <param name="logger">Interface for performing logging.</param>
    /// <param name="viewModel">View Model used to perform operations.</param>
    public OnlineMassesPage(ILogger logger, OnlineMassesViewModel viewModel)
    {
        InitializeComponent();
        _logger = logger;
        _viewModel = viewModel;
        Title = AppResources.TitleOnlineMasses;
        BindingContext = _viewModel;
        massesCollection.SelectionChanged += MassesCollection_SelectionChanged_Async;
    }

    /// <inheritdoc />
    protected override void OnAppearing()
    {
        base.OnAppearing();
        _logger.LogInformation("OnlineMassesPage");

        // Setting IsRefreshing runs the RefreshView's command; done only while no mass has been
        // picked.
        if (_viewModel.SelectedMass is null)
        {
            refreshView.IsRefreshing = true;
        }

        // Cleared so the same mass can be picked again; the resulting empty selection fails the
        // Count check.
        massesCollection.SelectedItem = null;
    }

    private async void MassesCollection_SelectionChanged_Async(object sender, SelectionChangedEventArgs e)
    {
        if (e.CurrentSelection?.Count > 0 && _viewModel.SelectedMass is not null)
        {
            try
            {
                // Description holds the stream address; a blank one means there is nothing to
                // play.
                if (!string.IsNullOrWhiteSpace(_viewModel.SelectedMass.Description))
                {
                    // Track when people view an online mass.
                    Microsoft.AppCenter.Analytics.Analytics.TrackEvent("ViewOnlineMass");
                    // Both values are URL-encoded for the query string, and PlayerPage decodes
                    // them.
                    await Shell.Current.GoToAsync($"videoplayer?title={HttpUtility.UrlEncode(_viewModel.SelectedMass.Summary)}&url={HttpUtility.UrlEncode(_viewModel.SelectedMass.Description)}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error navigating to video player");
            }
        }
    }
}
