using CommunityToolkit.Mvvm.ComponentModel;
using ValroTra.Essentials.MAUI.Store;
using Microsoft.Maui.Devices;

namespace CatholicDailyReadings.ViewModels
{
    public partial class HomeViewModel : CdrViewModelBase
    {
        public HomeViewModel(StoreService storeService) : base(storeService)
        {

        }


        [ObservableProperty] private bool _textReadingsIsVisible = true;
        [ObservableProperty] private bool _audioReadingsIsVisible = true;
        [ObservableProperty] private bool _reflectionsIsVisible = true;
        [ObservableProperty] private bool _prayersIsVisible = true;
        [ObservableProperty] private bool _onlineMassIsVisible = true;
        [ObservableProperty] private bool _bibleIsVisible = DevicePlatform.WinUI != DeviceInfo.Platform;
        [ObservableProperty] private bool _bibleChatIsVisible = true;
    }

}
