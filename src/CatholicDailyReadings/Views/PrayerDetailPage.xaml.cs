/*
 * Shows the prayer selected in the shared prayers view model: the page takes its title from that
 * prayer, binds to the view model, and gets speak, stop and share toolbar items wired to the view
 * model's commands. Leaving the page stops any speech.
 */
using System.Web;
using ValroTra.Essentials.Ads.MAUI;
using Microsoft.Extensions.Logging;
using CatholicDailyReadings.Helpers;
using CatholicDailyReadings.ViewModels;

namespace CatholicDailyReadings.Views;

public partial class PrayerDetailPage : ContentPage
{
    private readonly ILogger _logger;
    private readonly PrayersViewModel _viewModel;

    public PrayerDetailPage(ILogger logger, PrayersViewModel viewModel)
    {
        InitializeComponent();

        _logger = logger;
        _viewModel = viewModel;

        // If no prayer is selected, the title is left null.
        Title = _viewModel.SelectedPrayer?.Title;
        BindingContext = _viewModel;

        SetupToolbar();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        _logger.LogInformation(nameof(PrayerDetailPage));
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Called with a null parameter so that reading aloud does not go on after navigating away.
        _viewModel.StopSpeakingCommand.Execute(null);
    }

    void SetupToolbar()
    {
        var toolbar = ToolbarHelper.GetSpeakAndShareToolbar(_viewModel.SpeakCommand,
            _viewModel.StopSpeakingCommand,
            _viewModel.SharePrayerCommand);

        foreach (var toolbarItem in toolbar)
        {
            ToolbarItems.Add(toolbarItem);
        }
    }
}
