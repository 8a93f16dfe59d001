/*
 * Supplies fixed HTML that embeds a hosted web chat in a full-size iframe, shown through an
 * HtmlWebViewSource. Refresh is synchronous and writes that markup only when the device has
 * internet. It then raises the change for WebViewSource by hand, because that property is computed
 * from BibleChatHtml and has no notification of its own. The busy flag and status are set during
 * the call and cleared in finally.
 */
using ValroTra.Essentials.MAUI.Store;
using System.Diagnostics;

namespace CatholicDailyReadings.ViewModels;

public partial class BibleChatViewModel : CdrViewModelBase
{
    public BibleChatViewModel(StoreService storeService) : base(storeService)
    {
        BibleChatHtml = string.Empty;
        // The status reads as refreshing from construction until the first Refresh finishes or
        // finds no internet.
        StatusMessage = AppResources.LabelRefreshing;
    }

    [ObservableProperty]
    private string _bibleChatHtml;

    [RelayCommand]
    public void Refresh()
    {
        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
        {
            try
            {
                IsRefreshing = true;
                StatusMessage = AppResources.LabelRefreshing;
                // The viewport meta tag sets the page to device width and blocks zooming past
                // scale 1.
                BibleChatHtml = "<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1' />" +
                    "<!DOCTYPE html><html><body><iframe src=\"https://web.powerva.microsoft.com/environments/Default-00000000-0000-0000-0000-000000000000/bots/your_bot_name/webchat?__version__=2\" frameborder=\"0\" style=\"width: 100%; height: 100%;\"></iframe></body></html>";
                OnPropertyChanged(nameof(WebViewSource));
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Get bible chat exception: {ex.Message}");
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

    /// <summary>
    /// A new source object is built on each read, so every raised change hands the web view fresh
    /// content.
    /// </summary>
    public HtmlWebViewSource WebViewSource => new() { Html = BibleChatHtml };
}
