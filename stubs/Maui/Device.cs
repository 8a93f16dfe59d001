// Stand-in for the Android phone's implementations of Microsoft.Maui.Essentials (the real package's net10.0 build has none):
// installed at the app's start. Browser, launcher, share and text-to-speech each print one line and add it to Records;
// connectivity is the internet until a caller sets NetworkAccess; app info comes from the app's assembly; preferences live in memory.
// The UI thread runs what is posted to it one at a time, in order, and awaits on it come back to it, as Android's main thread does.
using System.Collections.Concurrent;
using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui;

public static class StandInDevice
{
    static readonly MemoryPreferences Preferences = new();

    public static List<string> Records { get; } = [];

    public static NetworkAccess NetworkAccess { get; set; }

    internal static void Install(Assembly app)
    {
        NetworkAccess = NetworkAccess.Internet;
        var phone = new Phone(app);
        Connectivity.SetCurrent(phone);
        Browser.SetDefault(phone);
        Launcher.SetDefault(phone);
        Share.SetDefault(phone);
        TextToSpeech.SetDefault(phone);
        AppInfo.SetCurrent(phone);
        DeviceInfo.SetCurrent(phone);
        Storage.Preferences.SetDefault(Preferences);
    }

    internal static void Record(string line)
    {
        lock (Records) Records.Add(line);
        Console.WriteLine(line);
    }

    // Runs work on the UI thread; its result or exception comes back to the caller's thread.
    public static Task<T> OnUiThreadAsync<T>(Func<Task<T>> work)
    {
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        UiThread.Main.Post(async _ =>
        {
            try
            {
                done.SetResult(await work());
            }
            catch (Exception e)
            {
                done.SetException(e);
            }
        }, null);
        return done.Task;
    }

    public static Task<T> OnUiThreadAsync<T>(Func<T> work) => OnUiThreadAsync(() => Task.FromResult(work()));
}

sealed class UiThread : SynchronizationContext
{
    internal static readonly UiThread Main = new();

    readonly BlockingCollection<(SendOrPostCallback Callback, object? State)> _queue = new();
    readonly Thread _thread;

    UiThread()
    {
        _thread = new Thread(Run) { IsBackground = true, Name = "UI thread" };
        _thread.Start();
    }

    internal static bool IsCurrent => Thread.CurrentThread == Main._thread;

    public override void Post(SendOrPostCallback d, object? state) => _queue.Add((d, state));

    void Run()
    {
        SetSynchronizationContext(this);
        foreach (var (callback, state) in _queue.GetConsumingEnumerable()) callback(state);
    }
}

sealed class Phone(Assembly app) : IConnectivity, IBrowser, ILauncher, IShare, ITextToSpeech, IAppInfo, IDeviceInfo
{
    public NetworkAccess NetworkAccess => StandInDevice.NetworkAccess;

    public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.WiFi];

    /// <summary>
    /// Never raised here, even when NetworkAccess is set; MAUI raises it when connectivity changes.
    /// </summary>
    public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged
    {
        add { }
        remove { }
    }

    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) => Open("browser", uri);

    public Task<bool> OpenAsync(Uri uri) => Open("launcher", uri);

    public Task<bool> TryOpenAsync(Uri uri) => Open("launcher", uri);

    /// <summary>
    /// Always true here; MAUI checks whether an installed app can handle the URI.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

    public Task<bool> OpenAsync(OpenFileRequest request) => throw new NotSupportedException();

    // As on a device, the other app is started and the call returns later.
    static async Task<bool> Open(string what, Uri uri)
    {
        StandInDevice.Record($"[{what}] {uri.OriginalString}");
        await Task.Yield();
        return true;
    }

    public Task RequestAsync(ShareTextRequest request)
    {
        StandInDevice.Record($"[share] {request.Title}: {request.Text}");
        return Task.CompletedTask;
    }

    public Task RequestAsync(ShareFileRequest request) => throw new NotSupportedException();

    public Task RequestAsync(ShareMultipleFilesRequest request) => throw new NotSupportedException();

    public Task<IEnumerable<Locale>> GetLocalesAsync() => Task.FromResult(Enumerable.Empty<Locale>());

    // Speaking takes a while (50 ms a character); cancelling it meanwhile stops it.
    public async Task SpeakAsync(string text, SpeechOptions? options, CancellationToken cancelToken)
    {
        StandInDevice.Record("[speak] " + text);
        try
        {
            await Task.Delay(text.Length * 50, cancelToken);
        }
        catch (OperationCanceledException)
        {
            StandInDevice.Record("[speak] stopped");
        }
    }

    public string PackageName => app.GetName().Name!;

    public string Name => app.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? PackageName;

    public Version Version => app.GetName().Version!;

    public string VersionString => Version.ToString(3);

    public string BuildString => Version.Build.ToString();

    /// <summary>
    /// Does nothing here; MAUI opens the app's settings page.
    /// </summary>
    public void ShowSettingsUI()
    {
    }

    public AppTheme RequestedTheme => AppTheme.Light;

    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;

    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;

    public string Model => "Stand-in phone";

    public string Manufacturer => "Stand-in";

    string IDeviceInfo.Name => "Android phone";

    string IDeviceInfo.VersionString => "14";

    Version IDeviceInfo.Version => new(14, 0);

    public DevicePlatform Platform => DevicePlatform.Android;

    public DeviceIdiom Idiom => DeviceIdiom.Phone;

    public DeviceType DeviceType => DeviceType.Virtual;
}

sealed class MemoryPreferences : IPreferences
{
    readonly Dictionary<string, object?> _values = new();

    public bool ContainsKey(string key, string? sharedName) => _values.ContainsKey(sharedName + "/" + key);

    public void Remove(string key, string? sharedName) => _values.Remove(sharedName + "/" + key);

    public void Clear(string? sharedName)
    {
        foreach (var key in _values.Keys.Where(k => k.StartsWith(sharedName + "/")).ToList()) _values.Remove(key);
    }

    /// <summary>
    /// Keeps any type, null included; MAUI's preferences throw for unsupported types and remove a
    /// key set to null.
    /// </summary>
    public void Set<T>(string key, T value, string? sharedName) => _values[sharedName + "/" + key] = value;

    public T Get<T>(string key, T defaultValue, string? sharedName) =>
        _values.TryGetValue(sharedName + "/" + key, out var value) ? (T)value! : defaultValue;
}
