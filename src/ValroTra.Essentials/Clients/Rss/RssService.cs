/*
 * Downloads an RSS feed from a fixed URL and hands the XML text to XmlUtilities, which turns each
 * item into a Hyperlink.
 */
using ValroTra.Essentials.Models;
using ValroTra.Essentials.Utilities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ValroTra.Essentials.Clients.Rss
{
    public class RssService : IRssService
    {
        private readonly Uri _feedUri;

        /// <summary>
        /// One HttpClient is created per service and reused for every fetch. Gzip and deflate
        /// decoding are turned on when the handler supports it.
        /// </summary>
        private readonly HttpClient _httpClient;

        public RssService(string feedUrl)
        {
            this._feedUri = new Uri(feedUrl);

            var handler = new HttpClientHandler();
            if (handler.SupportsAutomaticDecompression)
                handler.AutomaticDecompression = System.Net.DecompressionMethods.Deflate | System.Net.DecompressionMethods.GZip;

            this._httpClient = new HttpClient(handler);
        }


        public async Task<List<Hyperlink>> GetHyperlinksAsync()
        {
            // A non-success status makes GetStringAsync throw HttpRequestException, so no partial
            // list is returned.
            var rssContent = await _httpClient.GetStringAsync(this._feedUri);
            return XmlUtilities.GetHyperLinksFromRss(rssContent);
        }
    }
}
