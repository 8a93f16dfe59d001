/*
 * These tests cover the web-view pages: the Bible page and its scroll-to-top button, the Bible
 * chat page sending other sites to the browser, and the About page's version label and publisher
 * link. Each test clears StandInDevice.Records before the action it checks, so only that action's
 * entries are compared.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.StandIns;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Xunit;

namespace CatholicDailyReadings.Tests.App;

public class WebPagesTests
{
    /// <summary>
    /// The web view is looked up on the current page on each access, so it follows navigation.
    /// </summary>
    static WebView WebView => (WebView)Phone.Page.FindByName("webView")!;

    [Fact]
    public async Task ShowsTheBibleAndScrollsToTheTop()
    {
        var phone = await Phone.StartAsync();
        await phone.RunAsync("tap bibleButton");
        var bible = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "bible.html"));
        // EndsWith allows the page to put markup before the bundled Bible HTML.
        Assert.EndsWith(bible, ((HtmlWebViewSource)WebView.Source!).Html);

        StandInDevice.Records.Clear();
        await phone.RunAsync("tap buttonTop");
        // The top button runs one script in the web view that scrolls to the origin.
        Assert.Equal(["[webview] window.scrollTo(0, 0)"], StandInDevice.Records);
    }

    [Fact]
    public async Task OpensAnotherSitesLinkOfTheBibleChatInTheBrowser()
    {
        var phone = await Phone.StartAsync();
        await phone.RunAsync("tap bibleChatButton");
        var chat = WebView.Source;

        StandInDevice.Records.Clear();
        await phone.RunAsync("navigate webView https://www.example.org/bible");
        Assert.Equal(["[browser] https://www.example.org/bible"], StandInDevice.Records);
        // The link opens in the browser, and the web view keeps the very same Source object.
        Assert.Same(chat, WebView.Source);
    }

    [Fact]
    public async Task ShowsTheVersionAndOpensThePublishersStorePage()
    {
        var phone = await Phone.StartAsync();
        // The About page is opened by tapping its title text, and its version label matches
        // AppInfo.
        Assert.Contains($"lblVersion: Version {AppInfo.Current.VersionString}\n", await phone.RunAsync("tap " + AppResources.TitleAbout));

        StandInDevice.Records.Clear();
        // Tapping the publisher's text opens the publisher's store page.
        await phone.RunAsync("tap Example Publisher");
        Assert.Equal(["[launcher] " + AppServicesTests.StoreOptions.GooglePlayPublisherUri!.OriginalString], StandInDevice.Records);
    }
}
