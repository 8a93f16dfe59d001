/*
 * Extracts links from HTML text, and the src attributes of iframes from a fetched page, both
 * parsed with HtmlAgilityPack. GetIFrameSourcesAsync downloads the page with a client whose
 * handler GetHttpClientHandler builds fresh on each call. It then reads the iframes out of the
 * returned markup.
 */
using ValroTra.Essentials.Models;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace ValroTra.Essentials.Utilities
{
    public class HtmlUtilities
    {
        public static List<Hyperlink> GetHyperLinksFromHtml(string html)
        {
            var hyperlinks = new List<Hyperlink>();

            // Null or empty input returns an empty list rather than throwing.
            if (!string.IsNullOrEmpty(html))
            {
                var htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(html);

                // Anchors are visited at any depth in document order. Anchors with no href or an
                // empty one are left out, so "<a name=x>" adds nothing.
                var linkTags = htmlDoc.DocumentNode.Descendants("a");
                foreach (var linkTag in linkTags)
                {
                    var hyperlink = new Hyperlink() { Text = linkTag.InnerText ?? string.Empty, Url = linkTag.GetAttributeValue("href", string.Empty) };

                    if (!string.IsNullOrEmpty(hyperlink.Url))
                        hyperlinks.Add(hyperlink);
                }
            }

            return hyperlinks;
        }
       
        public static async Task<List<string>> GetIFrameSourcesAsync(string url, bool ignoreCertificateErrors)
        {
            var iframeSources = new List<string>();
            // A blank URL returns an empty list without making a request.
            if (!string.IsNullOrWhiteSpace(url))
            {
                try
                {
                    // The client lives only for this call and is disposed at the end, together
                    // with its handler.
                    using var client = new HttpClient(GetHttpClientHandler(ignoreCertificateErrors));

                    using var response = await client.GetAsync(url);
                    // A non-success status also yields an empty list, while connection failures
                    // still surface as HttpRequestException.
                    if (response.IsSuccessStatusCode)
                    {
                        var text = await response.Content.ReadAsStringAsync();
                        var doc = new HtmlDocument();
                        doc.LoadHtml(text);

                        // SelectNodes returns null rather than an empty collection when nothing
                        // matches, hence the check. The [@src] filter guarantees that the
                        // attribute lookup below finds a value.
                        var iframes = doc.DocumentNode.SelectNodes("//iframe[@src]");
                        if (iframes != null)
                        {
                            foreach (var iframe in iframes)
                            {
                                iframeSources.Add(iframe.Attributes["src"].Value);
                            }
                        }
                    }
                }
                catch (HttpRequestException)
                {
                    throw;
                }
            }

            return iframeSources;
        }

        private static HttpClientHandler GetHttpClientHandler(bool ignoreCertificateErrors)
        {
            var httpClientHandler = new HttpClientHandler();
            // Compressed responses are decoded automatically when the handler supports it.
            if (httpClientHandler.SupportsAutomaticDecompression)
                httpClientHandler.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

            if (ignoreCertificateErrors)
            {
                httpClientHandler.ClientCertificateOptions = ClientCertificateOption.Manual;

                httpClientHandler.ServerCertificateCustomValidationCallback =
                    (httpRequestMessage, cert, cetChain, policyErrors) => { return policyErrors == SslPolicyErrors.None; };
            }

            return httpClientHandler;
        }
    }
}
