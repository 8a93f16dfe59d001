/*
 * Fetches Bible HTML from a web client and exposes it to a web view as an HtmlWebViewSource.
 * RefreshAsync runs only when the device has internet. It prepends a viewport meta tag to the
 * fetched markup, then raises the change for the derived WebViewSource. On failure it only writes
 * a trace error and leaves the old HTML in place. The busy flag and status are reset in finally.
 */
using CatholicDailyWebApi.Client;
using ValroTra.Essentials.MAUI.Store;
using System.Diagnostics;

namespace CatholicDailyReadings.ViewModels;

public partial class BibleViewModel : CdrViewModelBase
{
    private readonly BibleClient _bibleClient;

    public BibleViewModel(BibleClient bibleClient, StoreService storeService) : base(storeService)
    {
        _bibleClient = bibleClient;
        // Shows the refreshing status from construction until the first refresh ends.
        StatusMessage = AppResources.LabelRefreshing;
        BibleHtml = string.Empty;
    }

    [ObservableProperty]
    private string _bibleHtml;

    [RelayCommand]
    public async Task RefreshAsync()
    {
        if (Connectivity.NetworkAccess == NetworkAccess.Internet) 
        {
            try
            {
                IsRefreshing = true;
                StatusMessage = AppResources.LabelRefreshing;
                BibleHtml = "<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1' />" + await _bibleClient.GetAsync();
                OnPropertyChanged(nameof(WebViewSource));
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Get bible exception: {ex.Message}");
            } 
            finally
            {
                IsRefreshing = false;
                StatusMessage = String.Empty;
            }
        }
        else
        {
            StatusMessage = AppResources.LabelNoInternet;
        }
    }


    public HtmlWebViewSource WebViewSource => new() { Html = BibleHtml };
}
