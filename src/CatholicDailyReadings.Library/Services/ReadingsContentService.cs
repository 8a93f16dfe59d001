/*
 * Downloads the HTML of one day's readings page. The address is the base URL, then
 * ReadingDateHelper's string for the date, then .cfm; the instance's own HttpClient fetches it.
 */
using CatholicDailyReadings.Library.Helpers;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace CatholicDailyReadings.Library.Services
{
    public class ReadingsContentService
    {
        private readonly string _readingsBaseUrl;
        private readonly HttpClient _httpClient = new HttpClient();

        public ReadingsContentService(string readingsBaseUrl)
        {
            // The date string is appended with no separator, so the base must already end with
            // one.
            _readingsBaseUrl = readingsBaseUrl;
        }

        public Task<string> GetReadingsPageHtmlAsync(DateTime date)
        {
            return DownloadReadingsContent(new Uri($"{_readingsBaseUrl}{ReadingDateHelper.GetTextReadingDateString(date)}.cfm"));
        }

        public Task<string> DownloadReadingsContent(Uri uri)
        {
            return _httpClient.GetStringAsync(uri);
        }
    }
}
