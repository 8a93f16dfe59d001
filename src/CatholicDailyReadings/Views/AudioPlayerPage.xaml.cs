/*
 * Player page that keeps an injected logger, logs an information entry each time it appears, and
 * leaves all other appearance and disappearance handling to the PlayerPage base.
 */
using CatholicDailyReadings.Library.Models;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.Library.Services;
using CatholicDailyReadings.Library.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.FeatureManagement;

namespace CatholicDailyReadings.Views;

public partial class AudioPlayerPage : PlayerPage
{
    private readonly ILogger _logger;

    public AudioPlayerPage(ILogger logger)
    {
        InitializeComponent();

        _logger = logger;

        // Sets the text of the back button shown on pages pushed on top of this one, not on this
        // page itself.
        NavigationPage.SetBackButtonTitle(this, AppResources.TitleBack);
    }


    private void VideoView_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        _logger.LogInformation("AudioPlayerPage");
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
