/*
 * These tests drive the started app through Phone's typed commands and through services resolved
 * from MauiApplication.Current.Services, then compare what StandInDevice, AdView and AppCenter
 * recorded with the expected entries. Before acting, each test clears the record list it inspects,
 * so entries written by start-up or by earlier tests don't count. Preferences survive a restart,
 * so the review test clears them as well. The tests cover sharing and store links, the review
 * prompt, the banner ad, AppCenter start-up, push actions and a feature flag hiding a home
 * section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Gms.Ads;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.Library.Services;
using CatholicDailyReadings.Models;
using CatholicDailyReadings.Services;
using CatholicDailyReadings.StandIns;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.Maui;
using Microsoft.Maui.Storage;
using ValroTra.Essentials.Ads.MAUI;
using ValroTra.Essentials.MAUI.Store;
using Xunit;

namespace CatholicDailyReadings.Tests.App;

public class AppServicesTests
{
    /// <summary>
    /// The running app's store options, read from its container; ReadingsTests and WebPagesTests
    /// also use it to build the launcher URIs they expect.
    /// </summary>
    internal static StoreOptions StoreOptions => MauiApplication.Current.Services.GetRequiredService<IOptions<StoreOptions>>().Value;

    [Fact]
    public async Task SharesShowsMoreAppsAndReviewsFromTheMenuAndHome()
    {
        var phone = await Phone.StartAsync();
        // Records are cleared after start so that only the taps below leave entries.
        StandInDevice.Records.Clear();
        // The tap order sets the expected record order: share, publisher page (More Apps), app
        // page (Review), then share again from the home button.
        foreach (var target in new[] { "shareAppMenuItem", "moreAppsMenuItem", "reviewAppMenuItem", "shareAppButton" })
            await phone.RunAsync("tap " + target);

        // The listing text comes from the same StoreService call the app uses, so the test doesn't
        // hard-code it.
        var listing = MauiApplication.Current.Services.GetRequiredService<StoreService>().GetStoreAppListingText(AppResources.ShareAppMessage);
        var share = $"[share] {AppResources.ShareAppMessage}: {listing}";
        Assert.Equal([share, "[launcher] " + StoreOptions.GooglePlayPublisherUri!.OriginalString, "[launcher] " + StoreOptions.GooglePlayAppUri!.OriginalString, share], StandInDevice.Records);
    }

    // HomePage asks for a review at its 15th appearing (preferences live through the process: cleared first).
    [Fact]
    public async Task RequestsAReviewAtTheFifteenthAppearingOfHome()
    {
        await Phone.StartAsync();
        // Preferences are cleared after a first start, which opens the store, so the appearing
        // count begins at zero.
        Preferences.Default.Clear();
        StandInDevice.Records.Clear();
        // Fourteen more starts each show Home once and leave no launcher entry.
        for (var i = 1; i < 15; i++) await Phone.StartAsync();
        Assert.Empty(StandInDevice.Records);

        // The fifteenth start records exactly one launcher entry, for the app's own store page.
        await Phone.StartAsync();
        Assert.Equal(["[launcher] " + StoreOptions.GooglePlayAppUri!.OriginalString], StandInDevice.Records);
    }

    [Fact]
    public async Task GivesTheAdViewTheAndroidAdUnitAndAsksForABanner()
    {
        // Cleared before start, because the banner request happens while the app starts.
        AdView.Records.Clear();
        await Phone.StartAsync();
        Assert.Equal("ANDROID_AD_UNIT_ID_PLACEHOLDER", ((XPlatformAdView)Phone.Page.FindByName("adUnit")!).AdUnitId);
        Assert.Equal([$"[ad] {AdSize.Banner} ANDROID_AD_UNIT_ID_PLACEHOLDER"], AdView.Records);

        // A later ad unit reloads the ad on the view's first one: the SDK takes a unit only once.
        ((XPlatformAdView)Phone.Page.FindByName("adUnit")!).AdUnitId = "OTHER_AD_UNIT_ID";
        // Records[^1] is the newest entry, and it still names the first unit.
        Assert.Equal($"[ad] {AdSize.Banner} ANDROID_AD_UNIT_ID_PLACEHOLDER", AdView.Records[^1]);
    }

    [Fact]
    public async Task StartsAppCenterAndTracksThePagesAppearing()
    {
        // AppCenter.Records holds the start call and analytics events in the order they were made.
        AppCenter.Records.Clear();
        await Phone.StartAsync();
        // Start names both Analytics and Crashes, and the Home page view is tracked after it.
        Assert.Equal([$"[appcenter] start {nameof(Analytics)}, {nameof(Crashes)}", "[analytics] HomePage"], AppCenter.Records);
    }

    [Fact]
    public async Task TriggersKnownPushActionsToSubscribers()
    {
        await Phone.StartAsync();
        var service = MauiApplication.Current.Services.GetRequiredService<IMyNotificationActionService>();
        var actions = new List<PushNotificationAction>();
        service.ActionTriggered += (_, action) => actions.Add(action);

        service.TriggerAction("action_a");
        service.TriggerAction("action_b");
        // An unknown action name raises no event, so only two actions arrive, in the order
        // triggered.
        service.TriggerAction("action_unknown");

        Assert.Equal([PushNotificationAction.ActionA, PushNotificationAction.ActionB], actions);
    }

    [Fact]
    public async Task SubscribersExceptionsComeBackTogether()
    {
        await Phone.StartAsync();
        var service = MauiApplication.Current.Services.GetRequiredService<IMyNotificationActionService>();
        Exception first = new InvalidOperationException("first"), second = new ArgumentException("second");
        // Two handlers that both throw; the first throwing doesn't stop the second from running.
        service.ActionTriggered += (_, _) => throw first;
        service.ActionTriggered += (_, _) => throw second;

        var error = Assert.Throws<AggregateException>(() => service.TriggerAction("action_a"));
        // The AggregateException keeps subscription order, and each inner exception wraps the one
        // a handler threw, hence the extra InnerException.
        Assert.Equal([first, second], error.InnerExceptions.Select(e => e.InnerException));
    }

    [Fact]
    public async Task HidesTheSectionWhoseFlagIsOff()
    {
        var phone = await Phone.StartAsync();
        var services = MauiApplication.Current.Services;
        var configuration = (IConfigurationRoot)services.GetRequiredService<IConfiguration>();
        // The flag is changed in the in-memory configuration, reloaded, and then the flag service
        // is refreshed so it reads the new value before Home is rendered again.
        configuration["FeatureManagement:CDR_Prayers"] = "false";
        configuration.Reload();
        await services.GetRequiredService<IFeatureFlagService>().RefreshFeaturesAsync();

        var home = await phone.SettleAsync();
        Assert.DoesNotContain("prayersButton", home);
        // Only the flagged section disappears: the readings button is still listed.
        Assert.Contains($"textReadingsButton: {AppResources.TitleDailyReadings}\n", home);
    }
}
