using System.Collections.Generic;
using System.Threading.Tasks;
using CatholicDailyReadingsLibrary.Models;

namespace CatholicDailyReadingsLibrary.Services
{
    public interface ISimpleYouTubeService
    {
        Task<List<Hyperlink>> GetVideoLinks(string playlistUrl, long maxResults = 31);
    }
}
