/*
 * Abstracts fetching a feed and returning its entries as Hyperlink models.
 */
using ValroTra.Essentials.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValroTra.Essentials.Clients.Rss
{
    public interface IRssService
    {
        Task<List<Hyperlink>> GetHyperlinksAsync();
    }
}
