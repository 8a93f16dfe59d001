using CatholicDailyReadingsLibrary.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CatholicDailyReadingsLibrary.Services
{
    public interface ISimpleRssService
    {
        Task<List<Hyperlink>> GetHyperlinksAsync();
    }
}
