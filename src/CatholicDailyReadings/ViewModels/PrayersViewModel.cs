/*
 * Loads prayers, lets the user pick one, reads the selected prayer aloud and shares it.
 * RefreshAsync follows the same connectivity check, fetch and reset steps as the other list pages.
 * Speech sessions share one cancellation source: SpeakAsync cancels the current one through
 * StopSpeaking before creating a new source, so only the latest session is tied to the source that
 * StopSpeaking cancels.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyWebApi.Client;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValroTra.Essentials.MAUI.Store;
using Microsoft.AppCenter.Analytics;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;

namespace CatholicDailyReadings.ViewModels
{
    public partial class PrayersViewModel : CdrViewModelBase
    {
        /// <summary>
        /// Holds the source for the most recent speech session; it is null until SpeakAsync first
        /// runs, which the null-conditional call in StopSpeaking tolerates.
        /// </summary>
        private CancellationTokenSource _speechCancellationTokenSource;
        private readonly PrayersClient _prayersClient;

        public PrayersViewModel(PrayersClient prayersClient, StoreService storeService) : base(storeService)
        {
            _prayersClient = prayersClient;
            Prayers = new List<Prayer>();
        }

        [ObservableProperty] private List<Prayer> _prayers;
        
        [ObservableProperty] private Prayer _selectedPrayer;

        [RelayCommand]
        public async Task RefreshAsync()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    IsRefreshing = true;
                    StatusMessage = AppResources.LabelRefreshing;
                    var prayers = await _prayersClient.GetAsync();
                    // A failed fetch leaves the earlier list in place.
                    Prayers = prayers.ToList();
                }
                catch (System.Exception e)
                {
                    Trace.TraceError("Get prayers exception: " + e.Message);
                }
                finally
                {
                    IsRefreshing = false;
                    StatusMessage = string.Empty;
                }
            }
            else
            {
                StatusMessage =  AppResources.LabelNoInternet;
            }
        }
        
        [RelayCommand]
        private async Task SpeakAsync()
        {
            try
            {
                // Cancel any existing TTS session
                StopSpeaking();
                _speechCancellationTokenSource = new CancellationTokenSource();
                // A new source is created even with no selection, in which case nothing is spoken.
                if (SelectedPrayer is not null)
                    await TextToSpeech.SpeakAsync(SelectedPrayer.Text, _speechCancellationTokenSource.Token);
            }
            catch (System.Exception)
            {
                // Ignore TTS errors
            }

        }

        [RelayCommand]
        private void StopSpeaking()
        {
            _speechCancellationTokenSource?.Cancel();
        }

        [RelayCommand]
        private async Task SharePrayerAsync()
        {
            // The share event is tracked before the null check, so it is counted even when no
            // prayer is selected.
            Analytics.TrackEvent("SharePrayer");
            if (SelectedPrayer is not null)
            {
                await Share.RequestAsync(new ShareTextRequest
                {
                    Text = SelectedPrayer.Text + System.Environment.NewLine + System.Environment.NewLine + StoreService.GetStoreAppListingText(AppResources.ShareAppMessage),
                    Title =  AppResources.TitleApp
                });
            }
        }
    }

}
