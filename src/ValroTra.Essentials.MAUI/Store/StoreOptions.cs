/*
 * Settings for StoreService: an app ID for each platform, empty by default, and optional addresses
 * of the app's store listing and of the publisher page on each platform, null when unset.
 */
namespace ValroTra.Essentials.MAUI.Store;

public class StoreOptions
{
    public string AppIdAndroid { get; set; } = string.Empty;
    public string AppIdIos { get; set; } = string.Empty;
    public string AppIdWindows { get; set; } = string.Empty;
    public Uri? AppleAppStoreAppUri { get; set; }
    public Uri? GooglePlayAppUri { get; set; }
    public Uri? WindowsStoreAppUri { get; set; }
    public Uri? AppleAppStorePublisherUri { get; set; }
    public Uri? GooglePlayPublisherUri { get; set; }
    public Uri? WindowsStorePublisherUri { get; set; }
}
