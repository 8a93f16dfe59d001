/*
 * Contract for buying an item by id and checking ownership.
 */
using System.Threading.Tasks;

namespace CatholicDailyReadings.Library.Interfaces
{
    public interface IPurchaseProvider
    {
        Task PurchaseItem(string itemId);
        bool CheckItemOwned(string itemId);
    }
}
