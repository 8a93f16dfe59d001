/*
 * Drives which sections of the home screen are visible from feature flags. The constructor
 * subscribes to the flag service's update event and then starts a refresh without awaiting it, so
 * each visibility property keeps its initial value until the event fires. Each event then copies
 * the current flags into the observable properties that bindings read.
 */
using CatholicDailyReadings.Library.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using ValroTra.Essentials.MAUI.Store;
using Microsoft.Maui.Devices;

namespace CatholicDailyReadings.ViewModels
{
    public partial class HomeViewModel : CdrViewModelBase
    {
        private readonly IFeatureFlagService _featureFlagService;

        public HomeViewModel(StoreService storeService, IFeatureFlagService featureFlagService) : base(storeService)
        {
            _featureFlagService = featureFlagService;
            // Subscribing before the refresh starts means an update raised by that refresh is not
            // missed.
            _featureFlagService.FeatureFlagsUpdated += FeatureFlagService_FeatureFlagsUpdated;
            _ = _featureFlagService.RefreshFeaturesAsync();
        }

        private void FeatureFlagService_FeatureFlagsUpdated(object sender, EventArgs e)
        {
            TextReadingsIsVisible = _featureFlagService.TextReadingsFlag;
            AudioReadingsIsVisible = _featureFlagService.AudioReadingsFlag;
            ReflectionsIsVisible = _featureFlagService.ReflectionsFlag;
            PrayersIsVisible = _featureFlagService.PrayersFlag;
            OnlineMassIsVisible = _featureFlagService.OnlineMassFlag;
            // The Bible section stays hidden on Windows whatever the flag says, matching its
            // initial value below.
            BibleIsVisible = _featureFlagService.BibleFlag && DevicePlatform.WinUI != DeviceInfo.Platform;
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
