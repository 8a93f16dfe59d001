/*
 * Contract that asynchronously supplies a list of Hyperlink items from no input.
 */
using CatholicDailyReadings.Library.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CatholicDailyReadings.Library.Services
{
    public interface ISimpleRssService
    {
        Task<List<Hyperlink>> GetHyperlinksAsync();
    }
}
