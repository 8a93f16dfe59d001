/*
 * Lets users share the app, review it and find its publisher in the platform's store. Addresses
 * come from StoreOptions, and ByPlatform picks the Android, iOS or Windows one for the running
 * device. It gives null on any other platform, and then nothing opens. The constructor keeps the
 * latest instance in a static field so that the static RequestReviewAsync, which counts openings
 * in Preferences, can open the review page. Until an instance exists, it only counts.
 */
using Microsoft.Extensions.Options;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;

namespace ValroTra.Essentials.MAUI.Store;

public class StoreService
{
    private const string AppOpenedCountKey = "StoreService.AppOpenedCount";

    private static StoreService? _current;

    private readonly StoreOptions _options;

    public StoreService(IOptions<StoreOptions> options)
    {
        _options = options.Value;
        // With AddStoreService's singleton, this runs only when the service is first resolved, so
        // it must be resolved before RequestReviewAsync can open anything.
        _current = this;
    }

    public string GetStoreAppListingText(string message)
    {
        // A null store address adds nothing, so that platform's label is followed only by blank
        // lines.
        return message + " " +
            Environment.NewLine + Environment.NewLine +
            "Apple iOS: " + Environment.NewLine +
            _options.AppleAppStoreAppUri + " " + Environment.NewLine + Environment.NewLine +
            "Android: " + Environment.NewLine +
            _options.GooglePlayAppUri + " " + Environment.NewLine + Environment.NewLine +
            "Windows: " + Environment.NewLine +
            _options.WindowsStoreAppUri;
    }

    public async Task ShareAppAsync(string text, string title)
    {
        await Share.Default.RequestAsync(new ShareTextRequest
        {
            Text = GetStoreAppListingText(text),
            Title = title
        });
    }

    public async Task OpenPublisherListingAsync()
    {
        var uri = ByPlatform(_options.GooglePlayPublisherUri, _options.AppleAppStorePublisherUri, _options.WindowsStorePublisherUri);
        if (uri is not null)
            await Launcher.Default.OpenAsync(uri);
    }

    public void OpenReviewApp()
    {
        var uri = ByPlatform(_options.GooglePlayAppUri, _options.AppleAppStoreAppUri, _options.WindowsStoreAppUri);
        // The launch is started but not awaited, so this returns before the store page opens.
        if (uri is not null)
            _ = Launcher.Default.OpenAsync(uri);
    }

    /// <summary>
    /// Counts the app's openings and opens the review page each time the count is reached.
    /// </summary>
    public static Task RequestReviewAsync(int count)
    {
        // With a count of 5, openings one to four store 1 to 4. The fifth makes 5, stores 0 and
        // opens the review page, so this repeats every fifth opening. A count of 1 or less opens
        // it every time.
        var opened = Preferences.Default.Get(AppOpenedCountKey, 0) + 1;
        if (opened >= count)
        {
            opened = 0;
            _current?.OpenReviewApp();
        }

        Preferences.Default.Set(AppOpenedCountKey, opened);
        return Task.CompletedTask;
    }

    private static Uri? ByPlatform(Uri? android, Uri? ios, Uri? windows)
    {
        var platform = DeviceInfo.Platform;
        if (platform == DevicePlatform.Android)
            return android;
        if (platform == DevicePlatform.iOS)
            return ios;
        if (platform == DevicePlatform.WinUI)
            return windows;
        return null;
    }
}
