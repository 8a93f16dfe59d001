/*
 * Abstracts turning a playlist URL into hyperlinks to its videos, capped at maxResults entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValroTra.Essentials.Models;

namespace ValroTra.Essentials.Clients.YouTube
{
    public interface IYouTubeService
    {
        Task<List<Hyperlink>> GetVideoLinks(string playlistUrl, long maxResults = 31);
    }
}
