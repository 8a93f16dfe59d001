/*
 * Code-behind for the about page: it binds the injected view model, sets the title and the version
 * label.
 */
using CatholicDailyReadings.ViewModels;

namespace CatholicDailyReadings.Views;

using Microsoft.Extensions.Logging;

public partial class AboutPage : ContentPage
{
    private readonly ILogger _logger;

    public AboutPage(ILogger logger, AboutViewModel viewModel)
	{
		InitializeComponent();
        _logger = logger;
        BindingContext = viewModel;
        Title = Library.Resources.AppResources.TitleAbout;
        lblVersion.Text = $"Version {AppInfo.VersionString}";
    }

    protected override void OnAppearing() {
        base.OnAppearing();
        // The page is a singleton, so its constructor runs once; this logs every appearance.
        _logger.LogInformation("AboutPage");
    }
}
