/*
 * Base for the view models here. It holds the store service, plus a busy flag and a status text
 * that subclasses set during refreshes. It also offers commands to share the app, open a review
 * and open the publisher listing. Each command logs an analytics event before calling the store
 * service.
 */
using ValroTra.Essentials.MAUI.Store;
using Microsoft.AppCenter.Analytics;

namespace CatholicDailyReadings.ViewModels;

public abstract partial class CdrViewModelBase : ObservableRecipient
{
    protected readonly StoreService StoreService;

    public CdrViewModelBase(StoreService storeService)
    {
        StoreService = storeService;
        StatusMessage = String.Empty;
    }

    [ObservableProperty]
    private bool _isRefreshing;

    [ObservableProperty]
    private string _statusMessage;

    [RelayCommand]
    private async Task ShareAppAsync()
    {
        Analytics.TrackEvent("ShareApp");
        await StoreService.ShareAppAsync(AppResources.ShareAppMessage, AppResources.ShareAppMessage);
    }

    [RelayCommand]
    private void ReviewApp()
    {
        Analytics.TrackEvent("ReviewApp");
        StoreService.OpenReviewApp();
    }

    [RelayCommand]
    private async Task GetMoreAppsAsync()
    {
        Analytics.TrackEvent("GetMoreApps");
        await StoreService.OpenPublisherListingAsync();
    }
}
