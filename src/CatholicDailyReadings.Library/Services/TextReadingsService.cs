/*
 * Scrapes a day's lectionary readings from the readings website and turns them into cleaned HTML
 * TextReadings. GetReadingsAsync picks the English or Spanish base address, fetches the day's page
 * and cuts out its main content container. If that container links to several reading pages for
 * the same date, each page is downloaded and cleaned separately; otherwise the day page itself
 * becomes the single reading. Cleaning is a chain of string passes: keep only header and body
 * divs, strip link and pre attributes, normalise breaks, headings, quotes and spaces, then cut
 * known promotional blocks.
 */
using CatholicDailyReadings.Library.Helpers;
using CatholicDailyReadings.Library.Models;
using ValroTra.Essentials.Utilities;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace CatholicDailyReadings.Library.Services
{
    public class TextReadingsService
    {
        /// <summary>
        /// These are the element markers the scraper depends on: the content container's id and the
        /// classes of the title, body and header divs. Every extraction step fails to find content
        /// if the site's markup stops using them.
        /// </summary>
        const string CONTENT_DIV_ID = "page-container";
        const string TITLE_CLASS = "b-lectionary";
        const string READING_CLASS = "content-body";
        const string READING_HEADER_CLASS = "content-header";
        const string SiteBaseUrl = "http://www.usccb.org/";
        const string EnglishReadingsUrl = "http://www.usccb.org/bible/readings/";
        const string SpanishReadingsUrl = "http://www.usccb.org/bible/lecturas/";

        public const string SpanishLanguageCode = "ES";
        public const string EnglishLanguageCode = "EN";

        private string GetLanguageUrlOrDefault(string languageCode)
        {
            // Matching is case-insensitive through ToUpper, and null or unknown codes fall back to
            // English.
            switch (languageCode?.ToUpper())
            {
                case EnglishLanguageCode:
                    return EnglishReadingsUrl;
                case SpanishLanguageCode:
                    return SpanishReadingsUrl;
                default:
                    return EnglishReadingsUrl;
            }
        }

        public async Task<List<TextReading>> GetReadingsAsync(DateTime date, string languageCode = EnglishLanguageCode)
        {
            var url = GetLanguageUrlOrDefault(languageCode);
            var readingsContentService = new ReadingsContentService(url);

            var readings = new List<TextReading>();
            var readingsPageHtml = await readingsContentService.GetReadingsPageHtmlAsync(date);
            var contentDivHtml = GetContentDivHtml(readingsPageHtml);

            var readingLinks = HtmlUtilities.GetHyperLinksFromHtml(contentDivHtml);
            // The date key plus a hyphen marks links to one of several reading sets for the day.
            // For 5 January 2018, links whose URL contains "010518-" are picked.
            var multipleReadingDatePart = ReadingDateHelper.GetTextReadingDateString(date) + "-";

            var multipleReadingLinks = readingLinks.Where(x => x.Url.Contains(multipleReadingDatePart)).ToList();
            if (multipleReadingLinks.Count > 0)
            {
                foreach(var link in multipleReadingLinks)
                {
                    // Relative links are made absolute by appending them, with leading slashes
                    // trimmed, to the site base. The empty-Host check also catches links that
                    // parse as absolute but have no host.
                    var readingUri = new Uri(link.Url, UriKind.RelativeOrAbsolute);
                    if (!readingUri.IsAbsoluteUri || string.IsNullOrEmpty(readingUri.Host))
                        link.Url = $"{SiteBaseUrl}{link.Url.TrimStart('/')}";

                    // Each reading page is downloaded in turn and goes through the same extraction
                    // as the single-page branch.
                    var readingHtml = await readingsContentService.DownloadReadingsContent(new Uri(link.Url));
                    var titleHtml = GetTitleHtml(readingHtml);
                    var readingDivHtml = GetContentDivHtml(readingHtml);
                    readingDivHtml = SelectReadingsDivOnly(readingDivHtml);

                    var fullReadingHtml = $"{titleHtml}<br><br>{readingDivHtml}";
                    fullReadingHtml = RemoveUnwantedAttributes(fullReadingHtml);

                    var readingTitle = HtmlToText.Convert(titleHtml.Replace("<br>", Environment.NewLine));
                    // The removal passes run after RemoveUnwantedAttributes, whose space and
                    // heading rewrites shape the text they match.
                    fullReadingHtml = RemoveRelatedReading(fullReadingHtml);
                    fullReadingHtml = RemoveStore(fullReadingHtml);
                    fullReadingHtml = RemoveBooks(fullReadingHtml);
                    // Each reading takes its title from the link text, whose Url has been
                    // rewritten in place above.
                    readings.Add(new TextReading { Date = date, HtmlReading = fullReadingHtml, Title = link.Text});
                }
            }
            else
            {
                // Here the title and body come from the day page already fetched. The title's <br>
                // tags become newlines before its markup is stripped.
                var titleHtml = GetTitleHtml(readingsPageHtml);
                contentDivHtml = SelectReadingsDivOnly(contentDivHtml);

                var fullReadingHtml = $"{titleHtml}<br><br>{contentDivHtml}";
                fullReadingHtml = RemoveUnwantedAttributes(fullReadingHtml);

                var readingTitle = HtmlToText.Convert(titleHtml.Replace("<br>", Environment.NewLine));
                fullReadingHtml = RemoveRelatedReading(fullReadingHtml);
                fullReadingHtml = RemoveStore(fullReadingHtml);
                fullReadingHtml = RemoveBooks(fullReadingHtml);
                var reading = new TextReading { Date = date, HtmlReading = fullReadingHtml, Title = readingTitle };
                readings.Add(reading);
            }

            return readings;
        }

        /// <summary>
        /// Keeps only the header and body divs, joined by double breaks. If none match, SelectNodes
        /// yields null and the input is returned unchanged. The class tests are substring matches.
        /// </summary>
        private static string SelectReadingsDivOnly(string readingContentHtml)
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(readingContentHtml);

            var divXpath = "//div["
                           + $"contains(@class, '{READING_CLASS}') or "
                           + $"contains(@class, '{READING_HEADER_CLASS}')"
                           + "]";

            var nodes = htmlDoc.DocumentNode?.SelectNodes(divXpath)?.Select(x => x.OuterHtml);
            if (nodes != null)
            {
                readingContentHtml = string.Join("<br><br>", nodes);
            }
            return readingContentHtml;
        }

        /// <summary>
        /// Returns the first div whose class contains the title class, or an empty string when
        /// there is none.
        /// </summary>
        private static string GetTitleHtml(string readingPageHtml)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(readingPageHtml);
            var xpath = $"//div[contains(@class, '{TITLE_CLASS}')]";
            return doc.DocumentNode?.SelectSingleNode(xpath)?.OuterHtml ?? string.Empty;
        }

        /// <summary>
        /// Returns the outer HTML of the container found by id, or an empty string, so later steps
        /// get empty input instead of null.
        /// </summary>
        private static string GetContentDivHtml(string readingPageHtml)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(readingPageHtml);
            var xpath = $"//div[@id='{CONTENT_DIV_ID}']";
            return doc.DocumentNode?.SelectSingleNode(xpath)?.OuterHtml ?? string.Empty;
        }

        /// <summary>
        /// Attributes go first, then break collapsing, then the text swaps.
        /// </summary>
        static string RemoveUnwantedAttributes(string s)
        {
            s = RemoveAttribute(s, "//a");
            s = RemoveAttribute(s, "//pre");

            // A lone <br> becomes a space, and so does the last one in a run: "<br><br>X" becomes
            // "<br> X" because the first tag is followed by another and is kept.
            var regex1 = new Regex("(<br>){1,1}(?!<br>)");
            s = regex1.Replace(s, " ");

            // h3 and h4 headings become h1 and h2, and each h2 made this way is preceded by a
            // break.
            s = s.Replace("<h3>", "<h1>");
            s = s.Replace("</h3>", "</h1>");
            s = s.Replace("<h4>", "<br><h2>");
            s = s.Replace("</h4>", "</h2>");
            s = s.Replace("“", "\"");
            s = s.Replace("”", "\"");
            s = s.Replace("‘", "'");
            s = s.Replace("’", "'");
            // The longest non-breaking-space pattern is replaced first so it collapses to one
            // space instead of four.
            s = s.Replace("\u00A0\u00A0 \u00A0", " ");
            s = s.Replace("\u00A0 ", " ");
            s = s.Replace("\u00A0", " ");
            s = s.Replace("–", "-");
            return s;
        }

        static string RemoveRelatedReading(string s)
        {
            // Without Singleline, "." stops at newlines. The match therefore runs greedily from
            // the first tag on a line, across any newlines just before the phrase, to the last
            // closing tag on the phrase's line. Each "." inside the phrase matches any separator.
            var regex1 = new Regex("(<.*>.*\n*For.the.readings.*</.*>)");
            s = regex1.Replace(s, string.Empty);
            return s;
        }

        static string RemoveBooks(string s)
        {
            // This is an exact-text match, so any change to the heading's tags or spacing stops it
            // matching.
            return s.Replace("<h2>The Best of USCCB Books</h2>", string.Empty);
        }

        static string RemoveStore(string s)
        {
            // Uses the same line-bounded greedy pattern as RemoveRelatedReading, once for each of
            // two store blurbs.
            var regex1 = new Regex("(<.*>.*\n*Experience the richness of your faith.*</.*>)");
            s = regex1.Replace(s, string.Empty);

            var regex2 = new Regex("(<.*>.*\n*What will you discover.*</.*>)");
            s = regex2.Replace(s, string.Empty);
            return s;
        }

        /// <summary>
        /// Strips every attribute, href included, from each node the XPath selects and returns the
        /// re-serialized document. With no match, the HTML only passes through the parser.
        /// </summary>
        static string RemoveAttribute(string s, string xpath)
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(s);
            var links = htmlDoc.DocumentNode?.SelectNodes(xpath);
            if (links != null)
            {
                foreach (HtmlNode n in links)
                {
                    n.Attributes.RemoveAll();
                }
            }
            return htmlDoc.DocumentNode?.OuterHtml;
        }
    }
}
