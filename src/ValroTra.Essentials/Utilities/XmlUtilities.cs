/*
 * Parses RSS XML text and maps every item element to a Hyperlink built from its title and link
 * children.
 */
using ValroTra.Essentials.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ValroTra.Essentials.Utilities
{
    internal class XmlUtilities
    {
        internal static List<Hyperlink> GetHyperLinksFromRss(string rss)
        {
            // DTDs are parsed, but no resolver is set, so external resources are not fetched, and
            // entity expansion is capped at 10,000,000 characters. Malformed XML makes Load throw
            // XmlException.
            var settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Parse,
                XmlResolver = null,
                MaxCharactersFromEntities = 10000000,
                IgnoreWhitespace = true
            };

            XDocument doc;
            using (var reader = XmlReader.Create(new StringReader(rss), settings))
            {
                doc = XDocument.Load(reader);
            }

            // Items are matched by name with no namespace, at any depth, in document order. A
            // missing title or link becomes an empty string.
            return doc.Descendants("item")
                .Select(feed => new Hyperlink()
                {
                    Text = feed.Element("title")?.Value ?? string.Empty,
                    Url = feed.Element("link")?.Value ?? string.Empty
                })
                .ToList();
        }
    }
}
