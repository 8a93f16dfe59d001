/*
 * Starts the app as Android would, then checks that AppShell is current, that the page is Home,
 * and that Home shows each of its main buttons with its resource title. The test then opens the
 * flyout and compares its full rendered text.
 */
using System.Threading.Tasks;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.StandIns;
using CatholicDailyReadings.Views;
using Microsoft.Maui.Controls;
using Xunit;

namespace CatholicDailyReadings.Tests.App;

public class StartTests
{
    // MainApplication and MainActivity, started as Android starts them, show AppShell with the Home page.
    [Fact]
    public async Task StartsOnTheHomePageOfTheShell()
    {
        var phone = await Phone.StartAsync();
        var screen = await phone.SettleAsync();

        Assert.IsType<AppShell>(Shell.Current);
        Assert.IsType<HomePage>(Phone.Page);
        Assert.Contains($"onlineMassButton: {AppResources.TitleOnlineMasses}\n", screen);
        Assert.Contains($"prayersButton: {AppResources.TitlePrayers}\n", screen);
        Assert.Contains($"textReadingsButton: {AppResources.TitleDailyReadings}\n", screen);
        Assert.Contains($"bibleChatButton: {AppResources.TitleBibleChat}\n", screen);
        Assert.Contains($"shareAppButton: {AppResources.ButtonShareAppText}\n", screen);

        var flyout = await phone.RunAsync("flyout");
        // The flyout text is the header, then two shell items (Home, About), then three menu
        // entries in this order.
        Assert.Equal("== flyout ==\nCatholic Daily Readings\nitem: Home\nitem: About\nmenu: More Apps\nmenu: Share app\nmenu: Review app\n", flyout);
    }
}
