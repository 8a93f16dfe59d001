using CatholicDailyReadings.ViewModels;

using Microsoft.Extensions.Logging;

namespace CatholicDailyReadings.Views;

public partial class BibleChatPage : ContentPage
{
    private readonly ILogger _logger;
    private readonly BibleChatViewModel _viewModel;

    public BibleChatPage(ILogger logger, BibleChatViewModel viewModel)
    {
        InitializeComponent();

        _logger = logger;
        _viewModel = viewModel;

        Title = Library.Resources.AppResources.TitleBibleChat;
        BindingContext = _viewModel;
    }

    public async void WebView_Navigating(object sender, WebNavigatingEventArgs args)
    {
        // Local files and links containing the chat service address stay in the WebView; every
        // other link opens outside it.
        if (!args.Url.StartsWith("file://") && !args.Url.Contains("https://web.powerva.microsoft.com"))
        {
            // abort the traditional browser opening. This prevents leaving the WebView
            args.Cancel = true;
            // launches the browser while leaving the WebView intact...
            try
            {
                // Cancel is set above, before this await, because it must be set before the
                // handler first yields.
                await Browser.OpenAsync(new Uri(args.Url), BrowserLaunchMode.SystemPreferred);
            }
            catch
            {
                // if can't open link...
            }
        }
    }

    /// <summary>
    ///  Logs the page appearing.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        _logger.LogInformation("BibleChatPage");
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
