/*
 * Lists the videos of a YouTube playlist through the YouTube Data API with an API key. Each video
 * is returned as a Hyperlink titled after the video and pointing to its embed URL.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using ValroTra.Essentials.Models;
using Google.Apis.Services;
using Google.Apis.YouTube.v3;

namespace ValroTra.Essentials.Clients.YouTube
{
    public class YouTubeService : IYouTubeService
    {
        /// <summary>
        /// Fully qualified because this class shares its name with the Google client type.
        /// </summary>
        private readonly Google.Apis.YouTube.v3.YouTubeService _service;

        public YouTubeService(string apiKey, string applicationName)
        {
            var initializer = new BaseClientService.Initializer()
            {
                ApiKey = apiKey,
                ApplicationName = applicationName
            };

            _service = new Google.Apis.YouTube.v3.YouTubeService(initializer);
        }

        public async Task<List<Hyperlink>> GetVideoLinks(string playlistUrl, long maxResults = 31)
        {
            var hyperlinks = new List<Hyperlink>();

            // Both parts are requested because the title comes from snippet and the video id from
            // contentDetails.
            var request = this._service.PlaylistItems.List("contentDetails,snippet");

            // The id is the list query parameter, so a URL ending in ?list=ABC gives ABC. Without
            // that parameter the id is null.
            string playlistId = HttpUtility.ParseQueryString(new Uri(playlistUrl).Query)["list"];
            request.PlaylistId = playlistId;
            request.MaxResults = maxResults;

            // One call returns a single page, so at most maxResults items (default 31) become
            // links.
            var playlistResponse = await request.ExecuteAsync();

            foreach (var playlistItem in playlistResponse.Items)
            {
                var title = playlistItem.Snippet.Title;
                var url = $"https://www.youtube.com/embed/{playlistItem.ContentDetails.VideoId}";

                hyperlinks.Add(new Hyperlink { Text = title, Url = url });
            }

            return hyperlinks;
        }
    }
}
