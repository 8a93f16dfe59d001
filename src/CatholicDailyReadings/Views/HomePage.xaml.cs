/*
 * Home screen code-behind that receives a logger and a view model, binds the view model, fills the
 * title and button labels from localized resources, and sends each button tap to a Shell route. On
 * each appearance it logs the page name and passes a threshold of 15 to the store review request.
 */
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.ViewModels;
using ValroTra.Essentials.MAUI.Store;
using Microsoft.Extensions.Logging;

namespace CatholicDailyReadings.Views;
public partial class HomePage : ContentPage
{
    private readonly ILogger _logger;
    private readonly HomeViewModel _viewModel;

    public HomePage(ILogger logger, HomeViewModel viewModel)
    {
        // Must run first: the named buttons set below are created here, so touching them earlier
        // would fail.
        InitializeComponent();

        _logger = logger;
        _viewModel = viewModel;
        BindingContext = _viewModel;

        Title = AppResources.AppName;
        shareAppButton.Text = AppResources.ButtonShareAppText;
        onlineMassButton.Text = AppResources.TitleOnlineMasses;
        audioReadingsButton.Text = AppResources.TitleAudioReadings;
        textReadingsButton.Text = AppResources.TitleDailyReadings;
        reflectionsButton.Text = AppResources.TitleReflections;
        prayersButton.Text = AppResources.TitlePrayers;
        bibleButton.Text = AppResources.TitleBible;
        bibleChatButton.Text = AppResources.TitleBibleChat;
    }

    /// <summary>
    /// The override must return void, so the page does not wait for the review request to finish.
    /// </summary>
    protected async override void OnAppearing()
    {
        base.OnAppearing();
        _logger.LogInformation("HomePage");

        // Request a review after app opened x times
        await StoreService.RequestReviewAsync(15);
    }

    /// <summary>
    /// Each handler is wired from XAML and navigates by a route string, which has to match a route
    /// registered with Shell for navigation to succeed.
    /// </summary>
    private async void OnlineMass_Button_Clicked_Async(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync("onlinemasses");
    }

    private async void TextReadings_Button_Clicked_Async(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync("textreadings");
    }

    private async void AudioReadings_Button_Clicked_Async(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync("audioreadings");
    }

    private async void Reflections_Button_Clicked_Async(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync("reflections");
    }

    private async void Prayers_Button_Clicked_Async(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync("prayers");
    }

    private async void Bible_Button_Clicked_Async(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync("bible");
    }

    private async void Bible_Chat_Button_Clicked_Async(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync("bibleChat");
    }
}
