/*
 * Builds the MAUI app: a fluent chain registers the ad handler, fonts, services, view models and
 * pages, then an embedded JSON settings file is merged into the builder's configuration before
 * Build creates the app. RegisterAppServices builds one HttpClient, carrying the base address and
 * Basic credentials, and shares it among six API clients, alongside store, logging, feature-flag
 * and notification services. View models and most pages are singletons, so the same instance is
 * reused across navigation; only the prayer detail and video player pages are created anew on each
 * resolve.
 */
using ValroTra.Essentials.Ads.MAUI;
using ValroTra.Essentials.MAUI;
using ValroTra.Essentials.MAUI.PushNotifications;
using ValroTra.Essentials.MAUI.Store;
using CatholicDailyReadings.Library.Services;
using CatholicDailyReadings.Services;
using CatholicDailyReadings.ViewModels;
using CatholicDailyReadings.Views;
using CatholicDailyWebApi.Client;
using CommunityToolkit.Maui;
using Microsoft.Extensions.Configuration;
using Microsoft.FeatureManagement;
using System.Net.Http.Headers;
using System.Text;

namespace CatholicDailyReadings;

public static class MauiProgram {
    public static MauiApp CreateMauiApp() {
        MauiAppBuilder builder = MauiApp.CreateBuilder();

        builder
            .AddXPlatformAdViewHandler()
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts => {
                // The second argument is the alias that XAML refers to through FontFamily; the
                // first is the bundled font file name.
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
            })
            .RegisterAppServices()
            .RegisterViewModels()
            .RegisterViews();

        using Stream? stream = typeof(MauiProgram).Assembly.GetManifestResourceStream("CatholicDailyReadings.appsettings.json");
        // When the embedded resource is missing, no settings are added, and options bound from
        // configuration keep their default values.
        if(stream is not null) {
            IConfigurationRoot config = new ConfigurationBuilder()
                .AddJsonStream(stream)
                .Build();
            builder.Configuration.AddConfiguration(config);
        }

        return builder.Build();
    }

    public static MauiAppBuilder RegisterAppServices(this MauiAppBuilder mauiAppBuilder) {
        mauiAppBuilder.Services.AddAzureAppConfiguration();
        mauiAppBuilder.Services.AddFeatureManagement();
        mauiAppBuilder.Services.AddSingleton<IFeatureFlagService, FeatureFlagService>();

        // Binding is deferred: the callback runs only when NotificationHubOptions is first
        // requested from the built app, by which time the embedded JSON has been merged in.
        mauiAppBuilder.Services.AddOptions<NotificationHubOptions>()
            .Configure<IConfiguration>((obj, configuration) => {
                configuration.GetSection("NotificationHubOptions").Bind(obj);
            });

        var httpClientHandler = new HttpClientHandler { PreAuthenticate = true, };
        // Decompression is enabled only where the platform handler supports it; elsewhere
        // responses arrive as sent.
        if(httpClientHandler.SupportsAutomaticDecompression) {
            httpClientHandler.AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate;
        }

        // If CATHOLIC_DAILY_API_URL is unset, the fixed fallback address is used; relative request
        // paths of every client below resolve against this base.
        var httpClient = new HttpClient(httpClientHandler) { BaseAddress = new Uri(Environment.GetEnvironmentVariable("CATHOLIC_DAILY_API_URL") ?? "https://catholicapi.example") };

        // Default headers apply to every request from all six clients sharing this HttpClient, so
        // a change here affects them all at once.
        httpClient.DefaultRequestHeaders.Clear();
        var byteArray = Encoding.ASCII.GetBytes("YOUR_API_USERNAME:YOUR_API_PASSWORD");
        // Basic scheme: the ASCII bytes of "user:password" are Base64-encoded, e.g. the bytes of
        // "a:b" become "YTpi", giving the header "Basic YTpi".
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));

        // Each client is created here and registered as an existing instance, so every resolve
        // returns this same object.
        var onlineMassesClient = new OnlineMassesClient(httpClient);
        mauiAppBuilder.Services.AddSingleton(onlineMassesClient);

        var reflectionsClient = new ReflectionsClient(httpClient);
        mauiAppBuilder.Services.AddSingleton(reflectionsClient);

        var audioReadingsClient = new AudioReadingsClient(httpClient);
        mauiAppBuilder.Services.AddSingleton(audioReadingsClient);

        var textReadingsClient = new TextReadingsClient(httpClient);
        mauiAppBuilder.Services.AddSingleton(textReadingsClient);

        var prayersClient = new PrayersClient(httpClient);
        mauiAppBuilder.Services.AddSingleton(prayersClient);

        var bibleClient = new BibleClient(httpClient);
        mauiAppBuilder.Services.AddSingleton(bibleClient);

        // Components asking for the non-generic ILogger, such as AboutPage, receive this logger;
        // requests for ILogger<T> are not served by this registration.
        mauiAppBuilder.Services.AddSingleton<Microsoft.Extensions.Logging.ILogger, Helpers.AppCenterLogger>();

        mauiAppBuilder.Services.AddStoreService(options => {
            options.AppIdAndroid = "YOUR_ANDROID_APP_ID";
            options.AppIdIos = "YOUR_IOS_APP_ID";
            options.AppIdWindows = "YOUR_WINDOWS_APP_ID";
            options.AppleAppStoreAppUri = new Uri("https://apps.apple.com/ca/app/catholic-daily-readings/YOUR_IOS_APP_ID");
            options.GooglePlayAppUri = new Uri("https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID");
            options.WindowsStoreAppUri = new Uri("https://www.microsoft.com/p/catholic-daily-readings/YOUR_WINDOWS_APP_ID");
            options.AppleAppStorePublisherUri = new Uri("itms-apps://itunes.apple.com/developer/YOUR_APPLE_DEVELOPER_ID");
            options.GooglePlayPublisherUri = new Uri("https://play.google.com/store/apps/developer?id=Example+Publisher");
            options.WindowsStorePublisherUri = new Uri("ms-windows-store://publisher/?name=Jane Doe");
        });

        mauiAppBuilder.Services.AddSingleton<IDeviceInstallationService, DeviceInstallationService>();
        mauiAppBuilder.Services.AddSingleton<INotificationService, NotificationHubService>();
        mauiAppBuilder.Services.AddSingleton<INotificationRegistrationService, NotificationRegistrationService>();
        // One implementation is registered under two interfaces, and each line creates its own
        // singleton, so the two interfaces resolve to different instances that do not share state.
        mauiAppBuilder.Services.AddSingleton<INotificationActionService, MyNotificationActionService>();
        mauiAppBuilder.Services.AddSingleton<IMyNotificationActionService, MyNotificationActionService>();

        return mauiAppBuilder;
    }

    public static MauiAppBuilder RegisterViewModels(this MauiAppBuilder mauiAppBuilder) {
        mauiAppBuilder.Services.AddSingleton<AboutViewModel>();
        mauiAppBuilder.Services.AddSingleton<AudioReadingsViewModel>();
        mauiAppBuilder.Services.AddSingleton<HomeViewModel>();
        mauiAppBuilder.Services.AddSingleton<OnlineMassesViewModel>();
        mauiAppBuilder.Services.AddSingleton<ReflectionsViewModel>();
        mauiAppBuilder.Services.AddSingleton<ShellViewModel>();
        mauiAppBuilder.Services.AddSingleton<TextReadingsViewModel>();
        mauiAppBuilder.Services.AddSingleton<BibleViewModel>();
        mauiAppBuilder.Services.AddSingleton<BibleChatViewModel>();
        mauiAppBuilder.Services.AddSingleton<PrayersViewModel>();

        return mauiAppBuilder;
    }

    public static MauiAppBuilder RegisterViews(this MauiAppBuilder mauiAppBuilder) {
        mauiAppBuilder.Services.AddSingleton<AboutPage>();
        mauiAppBuilder.Services.AddSingleton<AudioReadingsPage>();
        mauiAppBuilder.Services.AddSingleton<HomePage>();
        mauiAppBuilder.Services.AddSingleton<OnlineMassesPage>();
        mauiAppBuilder.Services.AddSingleton<ReflectionsPage>();
        mauiAppBuilder.Services.AddSingleton<TextReadingsLinkPage>();
        mauiAppBuilder.Services.AddSingleton<BiblePage>();
        mauiAppBuilder.Services.AddSingleton<BibleChatPage>();
        mauiAppBuilder.Services.AddSingleton<PrayersPage>();
        // Transient: a new detail or video page is built on every resolve, unlike the singleton
        // pages above, which keep their state for the app's lifetime.
        mauiAppBuilder.Services.AddTransient<PrayerDetailPage>();
        mauiAppBuilder.Services.AddTransient<VideoPlayerPage>();

        return mauiAppBuilder;
    }
}
