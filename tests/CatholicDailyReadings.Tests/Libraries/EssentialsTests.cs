/*
 * These tests cover the ValroTra.Essentials library. GoogleClientsTests gives each test its own
 * temporary data folder through GOOGLE_APIS_DATA_FOLDER and removes it afterwards. The calendar
 * and YouTube services read JSON files named after the calendar or playlist in that folder.
 * HtmlAndFeedTests serves pages from LocalServer for the RSS and iframe readers, and calls the
 * HTML helpers directly. EssentialsModelTests checks CalendarEvent ordering, equality and
 * formatting, the parallel loop extension, and HyperlinkComparer. The expected values show limits,
 * empty results for missing links, and argument checks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ValroTra.Essentials.Clients.Calendar;
using ValroTra.Essentials.Clients.Rss;
using ValroTra.Essentials.Clients.YouTube;
using ValroTra.Essentials.Extensions;
using ValroTra.Essentials.Models;
using ValroTra.Essentials.Utilities;
using Xunit;

namespace CatholicDailyReadings.Tests.Libraries;

// The Google clients read their data from the folder GOOGLE_APIS_DATA_FOLDER names.
public class GoogleClientsTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh temporary folder.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

    public GoogleClientsTests() => Environment.SetEnvironmentVariable("GOOGLE_APIS_DATA_FOLDER", _folder);

    public void Dispose()
    {
        // The variable is unset before the folder is deleted with its files.
        Environment.SetEnvironmentVariable("GOOGLE_APIS_DATA_FOLDER", null);
        Directory.Delete(_folder, true);
    }

    [Fact]
    public async Task CalendarEventsInTimeWindow()
    {
        // Six events: two are outside the query window (one earlier, one later), and four fall
        // inside it, one of them all-day.
        File.WriteAllText(Path.Combine(_folder, "masses.json"), """
            {"items":[
             {"id":"late","summary":"Noon Mass","location":"Chapel","start":{"dateTime":"2026-01-04T09:30:00Z"},"end":{"dateTime":"2026-01-04T10:30:00Z"}},
             {"id":"early","summary":"Morning Mass","start":{"dateTime":"2026-01-04T08:00:00Z"},"end":{"dateTime":"2026-01-04T09:00:00Z"}},
             {"id":"vespers","summary":"Vespers","start":{"dateTime":"2026-01-05T20:00:00Z"},"end":{"dateTime":"2026-01-05T21:00:00Z"}},
             {"id":"feast","summary":"Epiphany","start":{"date":"2026-01-05"},"end":{"date":"2026-01-06"}},
             {"id":"past","summary":"Past","start":{"dateTime":"2026-01-01T08:00:00Z"},"end":{"dateTime":"2026-01-01T09:00:00Z"}},
             {"id":"later","summary":"Later","start":{"dateTime":"2026-02-01T08:00:00Z"},"end":{"dateTime":"2026-02-01T09:00:00Z"}}]}
            """);
        var service = new CalendarEventService("key", "Catholic Daily Readings", "masses");

        var events = await service.GetEventsAsync(new DateTime(2026, 1, 3, 12, 0, 0, DateTimeKind.Utc), new DateTime(2026, 1, 7, 0, 0, 0, DateTimeKind.Utc), 3);

        // Sorted by start, the all-day feast comes before Vespers on the same day; with a limit of
        // 3, Vespers falls off.
        Assert.Equal(new[] { "early", "late", "feast" }, events.Select(e => e.EventId));
        // events[1] is "late"; its UTC end time comes through unchanged.
        Assert.Equal(new DateTimeOffset(2026, 1, 4, 10, 30, 0, TimeSpan.Zero), events[1].EndDateTime);
        Assert.Equal("Chapel", events[1].Location);
        // The all-day event keeps its end as a date string and is flagged IsAllDay.
        Assert.Equal("2026-01-06", events[2].EndDateString);
        Assert.True(events[2].IsAllDay);
    }

    [Fact]
    public async Task PlaylistVideoLinks()
    {
        File.WriteAllText(Path.Combine(_folder, "PL1.json"), """
            {"items":[{"snippet":{"title":"Day 1"},"contentDetails":{"videoId":"a1"}},
             {"snippet":{"title":"Day 2"},"contentDetails":{"videoId":"b2"}},
             {"snippet":{"title":"Day 3"},"contentDetails":{"videoId":"c3"}}]}
            """);

        var links = await new YouTubeService("key", "Catholic Daily Readings").GetVideoLinks("https://www.youtube.com/playlist?list=PL1", 2);

        // A limit of 2 keeps the first two of three items, each with an embed URL built from its
        // videoId.
        Assert.Equal(new[] { "Day 1 https://www.youtube.com/embed/a1", "Day 2 https://www.youtube.com/embed/b2" }, links.Select(l => $"{l.Text} {l.Url}"));
        // With an index in the playlist URL and a limit of 1, exactly one link comes back.
        Assert.Single(await new YouTubeService("key", "Catholic Daily Readings").GetVideoLinks("https://www.youtube.com/playlist?list=PL1&index=2", 1));
    }
}

public class HtmlAndFeedTests
{
    [Fact]
    public async Task RssLinks()
    {
        using var server = new LocalServer();
        server.Pages["/feed"] = "<?xml version='1.0'?><rss><channel><title>Reflections</title>"
            + "<item><title>Advent</title><link>http://example.org/advent</link></item><item><title>No link</title></item></channel></rss>";

        var links = await new RssService(server.Url + "/feed").GetHyperlinksAsync();

        // An item without a link still yields a hyperlink, with an empty Url, hence the trailing
        // space.
        Assert.Equal(new[] { "Advent http://example.org/advent", "No link " }, links.Select(l => $"{l.Text} {l.Url}"));
    }

    [Fact]
    public void LinksFromHtml()
    {
        var links = HtmlUtilities.GetHyperLinksFromHtml("<p><a href='/mass'>Mass</a> <a name='top'>Top</a> <a href='http://x.org/'>X</a></p>");

        // Anchors without href are skipped; relative hrefs are kept as written.
        Assert.Equal(new[] { "Mass /mass", "X http://x.org/" }, links.Select(l => $"{l.Text} {l.Url}"));
        // Null HTML yields an empty list rather than an error.
        Assert.Empty(HtmlUtilities.GetHyperLinksFromHtml(null));
    }

    [Fact]
    public async Task IFrameSources()
    {
        using var server = new LocalServer();
        server.Pages["/live"] = "<iframe src='https://www.youtube.com/embed/a1'></iframe><iframe></iframe>";

        // An iframe without src is skipped; a 404 page and a blank URL both yield empty results.
        Assert.Equal(new[] { "https://www.youtube.com/embed/a1" }, await HtmlUtilities.GetIFrameSourcesAsync(server.Url + "/live", false));
        Assert.Empty(await HtmlUtilities.GetIFrameSourcesAsync(server.Url + "/gone", false));
        Assert.Empty(await HtmlUtilities.GetIFrameSourcesAsync(" ", false));
    }

    // A server whose certificate doesn't hold is refused, whatever the caller asks.
    [Fact]
    public async Task IFrameSourcesOverSelfSignedHttps()
    {
        using var server = new LocalServer(selfSignedHttps: true);
        server.Pages["/live"] = "<iframe src='https://www.youtube.com/embed/a1'></iframe>";

        await Assert.ThrowsAsync<HttpRequestException>(() => HtmlUtilities.GetIFrameSourcesAsync(server.Url + "/live", ignoreCertificateErrors: true));
        await Assert.ThrowsAsync<HttpRequestException>(() => HtmlUtilities.GetIFrameSourcesAsync(server.Url + "/live", ignoreCertificateErrors: false));
    }

    [Fact]
    public void HtmlToPlainText()
    {
        // Each paragraph starts with CRLF, script content and comments are dropped, and entities
        // are decoded.
        Assert.Equal("\r\nHello\r\nWorld & all", HtmlToText.Convert("<p>Hello</p><script>var x;</script><!-- note --><p>World &amp; all</p>"));
    }
}

public class EssentialsModelTests
{
    [Fact]
    public void CalendarEventsOrderEqualityAndFormat()
    {
        // The invariant culture fixes the date and time formats asserted below.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var mass = new CalendarEvent { EventId = "1", Summary = "Mass", StartDateTime = new DateTime(2026, 1, 4, 9, 0, 0), EndDateTime = new DateTime(2026, 1, 4, 10, 0, 0) };
        var feast = new CalendarEvent { EventId = "2", Summary = "Epiphany", StartDateString = "2026-01-03", EndDateString = "2026-01-04" };
        var events = new List<CalendarEvent> { mass, feast };

        // Sorting puts the all-day feast, on the earlier day, ahead of the mass.
        events.Sort();

        Assert.Equal(new[] { feast, mass }, events);
        Assert.True(feast.IsAllDay);
        // EndDate is parsed from EndDateString.
        Assert.Equal(new DateTime(2026, 1, 4), feast.EndDate.DateTime);
        Assert.Equal("Sunday, January 04, 2026", mass.FormattedEventDate);
        Assert.Equal("09:00 - 10:00", mass.FormattedEventTime);
        // An all-day event has an empty formatted time.
        Assert.Equal(string.Empty, feast.FormattedEventTime);
        // Two events with equal field values are equal, and comparing with null gives false.
        Assert.True(mass.Equals(new CalendarEvent { EventId = "1", Summary = "Mass", StartDateTime = mass.StartDateTime, EndDateTime = mass.EndDateTime }));
        Assert.False(mass.Equals(feast));
        Assert.False(mass.Equals(null));
    }

    [Fact]
    public async Task ParallelForEachRunsEveryItem()
    {
        var seen = new ConcurrentBag<int>();

        // Twenty items with a concurrency of 4; each must be seen exactly once.
        await Enumerable.Range(1, 20).AsyncParallelForEach(async i => { await Task.Yield(); seen.Add(i); }, 4);

        Assert.Equal(Enumerable.Range(1, 20), seen.OrderBy(i => i));
    }

    [Fact]
    public async Task ParallelForEachRefusesNull()
    {
        // The thrown exceptions name the parameters "source" and "body".
        await Assert.ThrowsAsync<ArgumentNullException>("source", () => ((IEnumerable<int>)null).AsyncParallelForEach(i => Task.CompletedTask));
        await Assert.ThrowsAsync<ArgumentNullException>("body", () => new[] { 1 }.AsyncParallelForEach(null));
    }

    [Fact]
    public void HyperlinkComparerIgnoresCase()
    {
        var comparer = new HyperlinkComparer();
        var link = new Hyperlink { Text = "Mass", Url = "HTTP://X.ORG/a" };
        var same = new Hyperlink { Text = "MASS", Url = "http://x.org/A" };

        // Text and URL are compared ignoring case, and equal links hash alike.
        Assert.True(comparer.Equals(link, same));
        Assert.Equal(comparer.GetHashCode(link), comparer.GetHashCode(same));
        Assert.False(comparer.Equals(link, new Hyperlink { Text = "Mass", Url = "http://x.org/b" }));
        // Two nulls are equal; a link and null are not.
        Assert.True(comparer.Equals(null, null));
        Assert.False(comparer.Equals(link, null));
    }
}
