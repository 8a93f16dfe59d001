/*
 * Loads the audio readings list from a web client and records where today's entry sits in it.
 * RefreshAsync runs only when the device has internet; offline, it just sets the no-internet
 * status. While it runs it sets the busy flag and status text, and it clears both in finally. A
 * failed fetch only writes a trace error and keeps the previous list.
 */
using CatholicDailyWebApi.Client;
using ValroTra.Essentials.MAUI.Store;
using System.Diagnostics;

namespace CatholicDailyReadings.ViewModels;

public partial class AudioReadingsViewModel : CdrViewModelBase
{
    private readonly AudioReadingsClient _audioReadingsClient;

    public AudioReadingsViewModel(AudioReadingsClient audioReadingsClient, StoreService storeService) : base(storeService)
    {
        _audioReadingsClient = audioReadingsClient;
        Readings = new List<Reading>();
    }
    
    [ObservableProperty]
    private List<Reading> _readings;

    [ObservableProperty]
    private Reading _selectedReading;

    [ObservableProperty]
    private int _indexOfToday;

    [RelayCommand]
    public async Task RefreshAsync()
    {
        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
        {
            try
            {
                IsRefreshing = true;
                StatusMessage = AppResources.LabelRefreshing;
                var response = await _audioReadingsClient.GetAsync();
                Readings = response.ToList();
                // FindIndex gives -1 when no reading is dated today. A reading whose date is
                // missing or carries a time of day never matches, because it is compared with
                // today at midnight.
                IndexOfToday = Readings.FindIndex(i => i.Date.HasValue && i.Date.Value.Equals(DateTime.Now.Date));
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Get audio reading exception: {ex.Message}");
            }
            finally
            {
                IsRefreshing = false;
                StatusMessage = String.Empty;
            }
        }
        else
        {
            StatusMessage = AppResources.LabelNoInternet;
        }
    }
}
