/*
 * Passes the store service to the shared base and adds nothing else.
 */
using ValroTra.Essentials.MAUI.Store;

namespace CatholicDailyReadings.ViewModels;

public class AboutViewModel : CdrViewModelBase
{
    public AboutViewModel(StoreService storeService) : base(storeService)
    {

    }
}
