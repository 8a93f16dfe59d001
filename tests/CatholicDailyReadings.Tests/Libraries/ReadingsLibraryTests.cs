/*
 * Tests for the readings library. TextReadingsTests swaps the process-wide HttpClient default
 * proxy for a LocalServer before each test and restores it afterwards, so the service's requests
 * are answered from the server's Pages dictionary and logged in its Requests. Those tests check
 * how a reading is parsed from a page, how a page of links leads to several readings, how the
 * language picks the address, and that a missing page throws. ReadingsLibraryTests checks the
 * resources, the embedded prayers, HTML-to-text conversion, dates parsed from titles, the audio
 * address, probing for remote files, and SimpleEvent sorting, equality and formatting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CatholicDailyReadings.Library.Helpers;
using CatholicDailyReadings.Library.Models;
using CatholicDailyReadings.Library.Prayers;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.Library.Services;
using Xunit;

namespace CatholicDailyReadings.Tests.Libraries;

// TextReadingsService's fixed http://www.usccb.org/ addresses reach the local server as its proxy.
public class TextReadingsTests : IDisposable
{
    private readonly LocalServer _server = new();
    /// <summary>
    /// Captures the proxy that was in place before this test, because DefaultProxy is static and
    /// would otherwise leak the local server into later tests.
    /// </summary>
    private readonly IWebProxy _proxy = HttpClient.DefaultProxy;

    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own server and proxy.
    /// </summary>
    public TextReadingsTests() => HttpClient.DefaultProxy = new WebProxy(_server.Url);

    public void Dispose()
    {
        // Puts the old proxy back before the server it pointed to is disposed.
        HttpClient.DefaultProxy = _proxy;
        _server.Dispose();
    }

    /// <summary>
    /// Builds the smallest page the service parses. The title goes in the lectionary h3 and the
    /// text in content-body. The trailing "Related" div must be left out of the reading, as the
    /// first test asserts.
    /// </summary>
    private static string Page(string title, string body) =>
        $"<html><body><div id='page-container'><div class='b-lectionary'><h3>{title}</h3></div>"
        + $"<div class='content-header'><h4>Reading 1</h4></div><div class='content-body'>{body}</div><div>Related</div></div></body></html>";

    [Fact]
    public async Task PageWithOneReading()
    {
        // The key 010126 is the MMddyy form of 1 January 2026, the same form
        // GetTextReadingDateString gives for 5 January 2026 ("010526").
        _server.Pages["http://www.usccb.org/bible/readings/010126.cfm"] = Page("Solemnity of Mary", "The LORD said to Moses");

        var reading = Assert.Single(await new TextReadingsService().GetReadingsAsync(new DateTime(2026, 1, 1)));

        Assert.Equal("Solemnity of Mary", reading.Title);
        Assert.Equal(new DateTime(2026, 1, 1), reading.Date);
        // The page title reappears as an h1 heading in the reading's HTML.
        Assert.Contains("<h1>Solemnity of Mary</h1>", reading.HtmlReading);
        Assert.Contains("The LORD said to Moses", reading.HtmlReading);
        Assert.DoesNotContain("Related", reading.HtmlReading);
    }

    // A link of the site's own, without its address, is read from the site.
    [Fact]
    public async Task PageLinkingSeveralReadings()
    {
        const string readings = "http://www.usccb.org/bible/readings/";
        // The first link is absolute and the second is relative. Each reading's title comes from
        // its link text, not from the linked page's h3.
        _server.Pages[readings + "122526.cfm"] = "<div id='page-container'>"
            + $"<a href='{readings}122526-Night.cfm'>Mass during the Night</a><a href='/bible/readings/122526-Day.cfm'>Mass during the Day</a></div>";
        _server.Pages[readings + "122526-Night.cfm"] = Page("Nativity of the Lord", "The people who walked in darkness");
        _server.Pages[readings + "122526-Day.cfm"] = Page("Nativity of the Lord", "In the beginning was the Word");

        var result = await new TextReadingsService().GetReadingsAsync(new DateTime(2026, 12, 25));

        // The readings come back in the order the links appear.
        Assert.Equal(new[] { "Mass during the Night", "Mass during the Day" }, result.Select(r => r.Title));
        Assert.Contains("walked in darkness", result[0].HtmlReading);
        Assert.Contains("was the Word", result[1].HtmlReading);
    }

    /// <summary>
    /// "es" selects the lecturas path. "FR" is not matched and falls back to the English readings
    /// path.
    /// </summary>
    [Theory]
    [InlineData("es", "http://www.usccb.org/bible/lecturas/010126.cfm")]
    [InlineData("FR", "http://www.usccb.org/bible/readings/010126.cfm")]
    public async Task LanguageChoosesTheAddress(string language, string address)
    {
        _server.Pages[address] = Page("Santa María", "Dijo el Señor");

        var reading = Assert.Single(await new TextReadingsService().GetReadingsAsync(new DateTime(2026, 1, 1), language));

        Assert.Equal("Santa María", reading.Title);
        // Exactly one request is made, and it goes to the chosen address.
        Assert.Equal(new[] { address }, _server.Requests);
    }

    [Fact]
    public async Task MissingPageThrows()
    {
        // Pages has no entry for 010226, and the service must raise the HTTP error rather than
        // return an empty list.
        await Assert.ThrowsAsync<HttpRequestException>(() => new TextReadingsService().GetReadingsAsync(new DateTime(2026, 1, 2)));
    }
}

public class ReadingsLibraryTests
{
    [Fact]
    public void ResourcesHoldTheStrings()
    {
        Assert.Equal("Home", AppResources.TitleHome);
        Assert.Equal("No internet.", AppResources.LabelNoInternet);
    }

    [Fact]
    public void PrayersAreEmbedded()
    {
        var prayers = PrayerService.GetPrayers();

        Assert.StartsWith("Our Father, who art in heaven", prayers.Single(p => p.Title == "Our Father").Text);
        Assert.All(prayers, p => Assert.NotEmpty(p.Text));
    }

    [Fact]
    public void HtmlReadingToPlainText()
    {
        // The paragraph tag becomes a leading CRLF. A space is added after a comma, period,
        // semicolon or colon that runs into the next word, so "said,Peace" becomes "said, Peace".
        // Null input gives an empty string.
        Assert.Equal("\r\nJesus said, Peace. Go; now: see", HtmlReadingToPlainTextConverter.Convert("<p>Jesus said,Peace.Go;now:see</p>"));
        Assert.Equal(string.Empty, HtmlReadingToPlainTextConverter.Convert(null));
    }

    [Theory]
    [InlineData("Daily Readings for December 25, 2026")]
    [InlineData("Dec 25, 2026 Readings")]
    public void AudioReadingDateFromTitle(string title)
    {
        // The same date is expected whether the month is written in full or abbreviated.
        Assert.Equal(new DateTime(2026, 12, 25), ReadingDateHelper.GetAudioReadingDateFromTitle(title));
    }

    [Fact]
    public void ReadingDates()
    {
        Assert.Equal(new DateTime(2026, 12, 25), ReadingDateHelper.GetReflectionDateFromTitle("2026 12 25 The Word became flesh"));
        Assert.Equal("010526", ReadingDateHelper.GetTextReadingDateString(new DateTime(2026, 1, 5)));
        // The selectable range runs 183 days either side of today.
        Assert.Equal(DateTime.Today.AddDays(-183), ReadingDateHelper.GetMinReadingDate());
        Assert.Equal(DateTime.Today.AddDays(183), ReadingDateHelper.GetMaxReadingDate());
    }

    [Fact]
    public void TitleWithoutDateGivesMinValue()
    {
        // DateTime.MinValue marks a title with no date in it, instead of an exception.
        Assert.Equal(DateTime.MinValue, ReadingDateHelper.GetAudioReadingDateFromTitle("Christmas"));
        Assert.Equal(DateTime.MinValue, ReadingDateHelper.GetReflectionDateFromTitle("Christmas"));
    }

    [Fact]
    public void AudioReadingUrl()
    {
        // The file name is the date as yy_MM_dd, so 25 December 2026 becomes 26_12_25.
        Assert.Equal("http://ccc.usccb.org/cccradio/NABPodcasts/26_12_25.mp3", AudioReadingHelper.GetAudioReadingUrl(new DateTime(2026, 12, 25)));
    }

    [Fact]
    public async Task RemoteFileExists()
    {
        using var server = new LocalServer();
        // These requests reach the server directly rather than through a proxy, so the key is a
        // path.
        server.Pages["/26_12_25.mp3"] = "audio";

        Assert.True(await RemoteFileHelper.FileExistsAsync(server.Url + "/26_12_25.mp3"));
        Assert.False(await RemoteFileHelper.FileExistsAsync(server.Url + "/26_12_26.mp3"));
        // A missing file and an unreachable host both give false rather than throwing.
        Assert.False(await RemoteFileHelper.FileExistsAsync(LocalServer.UnusedUrl() + "/26_12_25.mp3"));
    }

    [Fact]
    public void SimpleEventsOrderEqualityAndFormat()
    {
        // Fixes the culture so the date and time strings below come out the same on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var mass = new SimpleEvent { EventId = "1", Summary = "Mass", StartDateTime = new DateTime(2026, 1, 4, 9, 0, 0), EndDateTime = new DateTime(2026, 1, 4, 10, 0, 0) };
        // Setting only date strings makes this event all-day, with no times.
        var feast = new SimpleEvent { EventId = "2", Summary = "Epiphany", StartDateString = "2026-01-03", EndDateString = "2026-01-04" };
        var events = new List<SimpleEvent> { mass, feast };

        // Sorting relies on SimpleEvent's own comparison: the feast starting on 3 January comes
        // before the 09:00 Mass on 4 January.
        events.Sort();

        Assert.Equal(new[] { feast, mass }, events);
        Assert.True(feast.IsAllDay);
        Assert.Equal(new DateTime(2026, 1, 4), feast.EndDate);
        Assert.Equal("Sunday, January 04, 2026", mass.FormattedEventDate);
        Assert.Equal("09:00 - 10:00", mass.FormattedEventTime);
        // An all-day event has no time text.
        Assert.Equal(string.Empty, feast.FormattedEventTime);
        // Equality compares values, so a separate instance with the same fields is equal, and null
        // gives false without throwing.
        Assert.True(mass.Equals(new SimpleEvent { EventId = "1", Summary = "Mass", StartDateTime = mass.StartDateTime, EndDateTime = mass.EndDateTime }));
        Assert.False(mass.Equals(feast));
        Assert.False(mass.Equals(null));
    }
}
