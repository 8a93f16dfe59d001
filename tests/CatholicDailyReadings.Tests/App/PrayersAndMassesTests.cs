/*
 * These tests walk from Home into the prayers and online masses pages with Phone commands, and
 * after each navigation check the screen text and the page type Phone.Page reports. The prayer
 * test takes its expected list from PrayerService, opens entry 1, then taps speak, stop and share
 * by their button text and compares the StandInDevice records. The mass test takes the first mass
 * from the page's view model, then checks its list line and the video page that mass opens.
 */
using System;
using System.Threading.Tasks;
using CatholicDailyReadings.Library.Prayers;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.StandIns;
using CatholicDailyReadings.ViewModels;
using CatholicDailyReadings.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using ValroTra.Essentials.MAUI.Store;
using Xunit;

namespace CatholicDailyReadings.Tests.App;

public class PrayersAndMassesTests
{
    [Fact]
    public async Task OpensAPrayerThenListensStopsAndSharesIt()
    {
        var phone = await Phone.StartAsync();
        var prayers = PrayerService.GetPrayers();
        var list = await phone.RunAsync("tap prayersButton");
        // Every prayer title from PrayerService appears in the rendered list.
        Assert.All(prayers, prayer => Assert.Contains(prayer.Title, list));

        // "select prayerCollection 1" chooses index 1, which navigates to its detail page.
        var detail = await phone.RunAsync("select prayerCollection 1");
        Assert.IsType<PrayerDetailPage>(Phone.Page);
        Assert.Equal(prayers[1].Title, Phone.Page.Title);
        Assert.Contains(prayers[1].Text, detail);

        StandInDevice.Records.Clear();
        // These buttons are tapped by their resource text, not by element name.
        foreach (var button in new[] { AppResources.ButtonSpeakText, AppResources.ButtonStopText, AppResources.ButtonShareText })
            await phone.RunAsync("tap " + button);
        var listing = MauiApplication.Current.Services.GetRequiredService<StoreService>().GetStoreAppListingText(AppResources.ShareAppMessage);
        // The share text is the app title, the prayer text, two newlines, then the store listing.
        var share = $"[share] {AppResources.TitleApp}: {prayers[1].Text}{Environment.NewLine}{Environment.NewLine}{listing}";
        Assert.Equal(["[speak] " + prayers[1].Text, "[speak] stopped", share], StandInDevice.Records);
    }

    [Fact]
    public async Task ListsMassesWithDateAndTimesAndOpensTheVideoOfTheSelected()
    {
        var phone = await Phone.StartAsync();
        var screen = await phone.RunAsync("tap onlineMassButton");
        // Expected values come from the view model, so the test doesn't depend on which masses the
        // calendar holds.
        var mass = ((OnlineMassesViewModel)Phone.Page.BindingContext).Masses[0];
        var start = mass.StartDateTime!.Value.ToLocalTime();
        // The list line is two spaces, index, summary, long date, start time, a spaced dash, then
        // end time, with both times converted to local time.
        Assert.Contains($"  0. {mass.Summary} {start:dddd, MMMM dd, yyyy} {start:t}  -  {mass.EndDateTime!.Value.ToLocalTime():t}\n", screen);

        await phone.RunAsync("select massesCollection 0");
        Assert.IsType<VideoPlayerPage>(Phone.Page);
        Assert.Equal(mass.Summary, Phone.Page.Title);
        // The mass's Description is used as the video page's web view URL.
        Assert.Equal(mass.Description, ((UrlWebViewSource)((WebView)Phone.Page.FindByName("videoView")!).Source!).Url);
    }
}
