using System.Threading.Tasks;

namespace CatholicDailyReadingsLibrary.Interfaces
{
    public interface IPurchaseProvider
    {
        Task PurchaseItem(string itemId);
        bool CheckItemOwned(string itemId);
    }
}
