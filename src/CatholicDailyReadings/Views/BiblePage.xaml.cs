/*
 * Shows Bible content in a web view bound to the Bible view model, refreshing the model each time
 * the page appears and scrolling the loaded page back to its top when the top button is clicked.
 */
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.ViewModels;
using Microsoft.Extensions.Logging;

namespace CatholicDailyReadings.Views;

/// <summary>Displays the Bible in a web view.</summary>
public partial class BiblePage : ContentPage
{
    private readonly ILogger _logger;

    private readonly BibleViewModel _viewModel;

    public BiblePage(ILogger logger, BibleViewModel viewModel)
    {
        this.InitializeComponent();

        _logger = logger;
        _viewModel = viewModel;

        Title = AppResources.TitleBible;

        BindingContext = _viewModel;

        buttonTop.Clicked += ButtonTop_Clicked;
    }

    private void ButtonTop_Clicked(object? sender, EventArgs e)
    {
        webView.Eval("window.scrollTo(0, 0)");
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        _logger.LogInformation(nameof(BiblePage));
        // Runs on every appearance, not only the first, so returning to the page refreshes it
        // again.
        _viewModel.RefreshCommand.Execute(null);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
