// Stand-in for Google.Apis.YouTube.v3 (not served here): the members ValroTra.Essentials' YouTubeService calls,
// on the real Google.Apis core. Google's servers can't be had: a playlist items request reads "{playlistId}.json"
// (Google's playlist items list JSON) from the folder that the environment variable GOOGLE_APIS_DATA_FOLDER names,
// and applies its max results.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Google.Apis.Services;
using Google.Apis.YouTube.v3.Data;

namespace Google.Apis.YouTube.v3
{
    public class YouTubeService : BaseClientService
    {
        public YouTubeService(Initializer initializer) : base(initializer)
        {
            PlaylistItems = new PlaylistItemsResource(this);
        }

        public PlaylistItemsResource PlaylistItems { get; }
        public override string Name => "youtube";
        public override string BaseUri => "https://youtube.googleapis.com/";
        public override string BasePath => "";
        public override IList<string> Features => new string[0];
    }

    public class PlaylistItemsResource
    {
        private readonly YouTubeService _service;

        public PlaylistItemsResource(YouTubeService service)
        {
            _service = service;
        }

        /// <summary>
        /// The part argument is ignored, so Snippet and ContentDetails come as the file holds them.
        /// The real service fills only the parts it is asked for.
        /// </summary>
        public ListRequest List(string part) => new ListRequest(_service);

        public class ListRequest
        {
            private readonly YouTubeService _service;

            public ListRequest(YouTubeService service)
            {
                _service = service;
            }

            public string PlaylistId { get; set; }
            public long? MaxResults { get; set; }

            public Task<PlaylistItemListResponse> ExecuteAsync()
            {
                var json = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("GOOGLE_APIS_DATA_FOLDER"), PlaylistId + ".json"));
                var response = _service.Serializer.Deserialize<PlaylistItemListResponse>(json);
                // No page token is given: items past MaxResults are dropped.
                response.Items = response.Items.Take((int)(MaxResults ?? 5)).ToList();
                return Task.FromResult(response);
            }
        }
    }
}

namespace Google.Apis.YouTube.v3.Data
{
    public class PlaylistItemListResponse
    {
        public IList<PlaylistItem> Items { get; set; }
    }

    public class PlaylistItem
    {
        public PlaylistItemSnippet Snippet { get; set; }
        public PlaylistItemContentDetails ContentDetails { get; set; }
    }

    public class PlaylistItemSnippet
    {
        public string Title { get; set; }
    }

    public class PlaylistItemContentDetails
    {
        public string VideoId { get; set; }
    }
}
