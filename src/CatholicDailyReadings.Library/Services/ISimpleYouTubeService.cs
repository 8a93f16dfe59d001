/*
 * Contract that turns a playlist URL into video hyperlinks, with a result cap that defaults to 31.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CatholicDailyReadings.Library.Models;

namespace CatholicDailyReadings.Library.Services
{
    public interface ISimpleYouTubeService
    {
        Task<List<Hyperlink>> GetVideoLinks(string playlistUrl, long maxResults = 31);
    }
}
