/*
 * These tests cover the readings pages: the text readings list and its date picker, reading aloud
 * and sharing, the audio readings and reflections lists, behaviour with no network, and a web API
 * client without credentials. Most tests go through Phone commands and then read the current
 * page's view model to get exact expected values. Tests that change device state restore it in a
 * finally block, because tests run one after another and share that state. The credentials test
 * builds its own view model from a bare HttpClient, after starting the phone so the container's
 * StoreService exists.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.StandIns;
using CatholicDailyReadings.ViewModels;
using CatholicDailyWebApi.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Networking;
using ValroTra.Essentials.MAUI.Store;
using Xunit;

namespace CatholicDailyReadings.Tests.App;

public class ReadingsTests
{
    // Today's readings listed; tomorrow (several readings in the web API's data) picked; a selected reading opens in the browser.
    [Fact]
    public async Task ListsTheDaysReadingsAndOpensTheSelectedOne()
    {
        var phone = await Phone.StartAsync();
        // Today's list holds a single entry, "Weekday Readings".
        Assert.Contains("readingsCollection: \n  0. Weekday Readings\n", await phone.RunAsync("tap textReadingsButton"));

        var tomorrow = DateTime.Today.AddDays(1);
        // The date command sets the picker with a yyyy-MM-dd date; tomorrow's list has three
        // entries.
        var screen = await phone.RunAsync($"date datePicker {tomorrow:yyyy-MM-dd}");
        Assert.Contains("  0. Vigil Mass\n  1. Mass during the Night\n  2. Mass during the Day\n", screen);

        StandInDevice.Records.Clear();
        await phone.RunAsync("select readingsCollection 1");
        var reading = ((TextReadingsViewModel)Phone.Page.BindingContext).Readings[1];
        // Index 1 is "Mass during the Night", whose URL ends in the date as month, day and
        // two-digit year, followed by "-Night.cfm".
        Assert.EndsWith($"/{tomorrow:MMddyy}-Night.cfm", reading.Url);
        Assert.Equal(["[browser] " + reading.Url], StandInDevice.Records);
    }

    // The picker keeps to the view model's range, 180 days either side of today.
    [Fact]
    public async Task PicksNoDayBeyondTheRange()
    {
        var phone = await Phone.StartAsync();
        await phone.RunAsync("tap textReadingsButton");

        // A day a year ahead is asked for, beyond the allowed range.
        var screen = await phone.RunAsync($"date datePicker {DateTime.Today.AddYears(1):yyyy-MM-dd}");

        // Both the picker and ReadingDate show the clamped day, today plus 180, not the requested
        // one.
        Assert.Contains($"datePicker: {DateTime.Today.AddDays(180):yyyy-MM-dd}\n", screen);
        Assert.Equal(DateTime.Today.AddDays(180), ((TextReadingsViewModel)Phone.Page.BindingContext).ReadingDate);
    }

    [Fact]
    public async Task ReadsTheReadingAloudStopsAndSharesItWithTheStoreListing()
    {
        var phone = await Phone.StartAsync();
        await phone.RunAsync("tap textReadingsButton");
        var model = (TextReadingsViewModel)Phone.Page.BindingContext;
        var store = MauiApplication.Current.Services.GetRequiredService<StoreService>();

        StandInDevice.Records.Clear();
        // Speaking starts without being awaited, so the stop command runs while it is still in
        // progress; the await then lets it finish.
        var speaking = model.SpeakCommand.ExecuteAsync(null);
        model.StopSpeakingCommand.Execute(null);
        await speaking;
        await model.ShareReadingsCommand.ExecuteAsync(null);

        // SelectedReadingPlain is the plain text that is both spoken and shared.
        var text = model.SelectedReadingPlain;
        Assert.Contains("In the beginning God created heaven, and earth.", text);
        var share = $"[share] {AppResources.TitleApp}: {text}{Environment.NewLine}{Environment.NewLine}{store.GetStoreAppListingText(AppResources.ShareAppMessage)}";
        Assert.Equal(["[speak] " + text, "[speak] stopped", share], StandInDevice.Records);
        // The shared text carries the app's store URI through the listing text.
        Assert.Contains(AppServicesTests.StoreOptions.GooglePlayAppUri!.OriginalString, share);
    }

    // Audio readings and reflections: scrolled to today's item; the selected one opens in the browser.
    [Theory]
    [InlineData("audioReadingsButton", "readingsCollection")]
    [InlineData("reflectionsButton", "reflectionsCollection")]
    public async Task ListsWithTodaysIndexAndOpensTheSelectedOne(string button, string list)
    {
        var phone = await Phone.StartAsync();
        var screen = await phone.RunAsync("tap " + button);
        // dynamic is used because the two view models are different types that both expose
        // Readings and IndexOfToday.
        dynamic model = Phone.Page.BindingContext;
        List<Reading> readings = model.Readings;
        int today = model.IndexOfToday;
        Assert.Equal(DateTime.Today, readings[today].Date);
        // The screen shows the list as scrolled to today's index.
        Assert.Contains($"{list} (scrolled to {today}): \n", screen);

        StandInDevice.Records.Clear();
        await phone.RunAsync($"select {list} {today}");
        Assert.Equal(["[browser] " + readings[today].Url], StandInDevice.Records);
    }

    [Fact]
    public async Task OfflineTheListsSayNoInternet()
    {
        var phone = await Phone.StartAsync();
        // The "offline" command makes the device report no network; the finally block below
        // restores it.
        await phone.RunAsync("offline");
        try
        {
            Assert.Contains($"readingsCollection: (empty) {AppResources.LabelNoInternet}\n", await phone.RunAsync("tap textReadingsButton"));
            // Nothing loaded yet: a day picked stays picked.
            var tomorrow = DateTime.Today.AddDays(1);
            // The picker keeps the new day even though nothing could load.
            Assert.Contains($"datePicker: {tomorrow:yyyy-MM-dd}\n", await phone.RunAsync($"date datePicker {tomorrow:yyyy-MM-dd}"));

            var services = MauiApplication.Current.Services;
            CdrViewModelBase[] models =
            [
                services.GetRequiredService<AudioReadingsViewModel>(), services.GetRequiredService<ReflectionsViewModel>(),
                services.GetRequiredService<PrayersViewModel>(), services.GetRequiredService<OnlineMassesViewModel>(),
                services.GetRequiredService<BibleViewModel>(), services.GetRequiredService<BibleChatViewModel>(),
            ];
            // Each model's RefreshCommand is invoked through dynamic; every model should then show
            // the no-internet message as StatusMessage.
            foreach (dynamic model in models) model.RefreshCommand.Execute(null);
            Assert.All(models, model => Assert.Equal(AppResources.LabelNoInternet, model.StatusMessage));
        }
        finally
        {
            // Restoring network access keeps later tests online, since they run one after another
            // in the same process.
            StandInDevice.NetworkAccess = NetworkAccess.Internet;
        }
    }

    // The web API answers 401 to a client without credentials: the list stays empty, nothing escapes.
    [Fact]
    public async Task WithoutCredentialsTheListStaysEmpty()
    {
        await Phone.StartAsync();
        // A bare HttpClient on CATHOLIC_DAILY_API_URL, with no credentials attached.
        var api = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("CATHOLIC_DAILY_API_URL")!) };
        var model = new PrayersViewModel(new PrayersClient(api), MauiApplication.Current.Services.GetRequiredService<StoreService>());

        await model.RefreshAsync();

        Assert.Empty(model.Prayers);
        // The refresh finishes: IsRefreshing is back to false and no exception was thrown.
        Assert.False(model.IsRefreshing);
    }
}
