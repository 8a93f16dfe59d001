/*
 * Points its web view at the inherited Url each time the page appears and at a blank page when it
 * disappears, so the video content is unloaded off screen.
 */
using ValroTra.Essentials.Ads.MAUI;

namespace CatholicDailyReadings.Views;

public partial class VideoPlayerPage : PlayerPage
{
    private readonly ILogger _logger;

    public VideoPlayerPage(ILogger logger)
    {
        InitializeComponent();
        _logger = logger;

        NavigationPage.SetBackButtonTitle(this, AppResources.TitleBack);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        _logger.LogInformation("VideoPlayerPage");
        videoView.Source = new UrlWebViewSource() { Url = Url };
    }

    protected override void OnDisappearing()
    {
        try
        {
            videoView.Source = new UrlWebViewSource() { Url = "about:blank" };
        }
        catch (Exception)
        {
        }
        finally
        {
            // Runs in finally so the base handler still executes if resetting the source throws.
            base.OnDisappearing();
        }
    }
}
