/*
 * Loads one day's text readings from the web API and keeps them current. A timer with growing
 * intervals calls RefreshAsync, which downloads again when the last load failed, is over an hour
 * old, or ReadingDate differs from the loaded date. GetReadingsAsync does the download and records
 * _downloadedDate, _timeUpdated and _faulted for the next check. Commands speak, stop, share or
 * open the selected reading.
 */
using CatholicDailyReadings.Library;
using CatholicDailyReadings.Library.Helpers;
using CatholicDailyReadings.Library.Resources;
using CatholicDailyReadings.Library.Services;
using CatholicDailyWebApi.Client;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValroTra.Essentials.MAUI.Store;
using Microsoft.AppCenter.Analytics;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Timers;

namespace CatholicDailyReadings.ViewModels;

public partial class TextReadingsViewModel : CdrViewModelBase
{
    /// <summary>
    /// Readings may be picked from 180 days before today to 180 days after.
    /// </summary>
    private const int READING_DATE_OFFSET_DAYS = 180;
    private const int STALE_READING_HOURS_LIMIT = 1;
    /// <summary>
    /// Timer intervals in milliseconds start at one second and double after each tick. They return
    /// to one second once they pass the ten-minute cap.
    /// </summary>
    private const int REFRESH_TIMER_DEFAULT_INTERVAL = 1000;
    private const int REFRESH_TIMER_MAX_INTERVAL = 600000;
    private const int REFRESH_TIMER_MULTIPLIER = 2;

    private readonly TextReadingsClient _textReadingsClient;
    private readonly System.Timers.Timer _refreshTimer;
    
    [ObservableProperty]
    private List<TextReading> _readings;
    [ObservableProperty]
    private TextReading _selectedReading;
    [ObservableProperty]
    private DateTime _readingDate;
    [ObservableProperty]
    private DateTime _minReadingDate;
    [ObservableProperty]
    private DateTime _maxReadingDate;

    /// <summary>
    /// Replaced on each SpeakAsync, so StopSpeaking cancels only the speech now playing.
    /// </summary>
    private CancellationTokenSource _speechCancellationTokenSource;
    private DateTime _timeUpdated;
    private DateTime _downloadedDate;
    private bool _faulted;

    public TextReadingsViewModel(
        TextReadingsClient textReadingsClient,
        StoreService storeService)
        : base(storeService)
    {
        _textReadingsClient = textReadingsClient;

        IsRefreshing = false;
        Readings = [];
        _timeUpdated = DateTime.MinValue;
        _downloadedDate = DateTime.MinValue;
        // Together with the MinValue times above, this makes the first RefreshAsync download at
        // once.
        _faulted = true;

        SetMinMaxReadingDates();
        // ReadingDate keeps the current time of day here; only its year, month and day are sent to
        // the API.
        ReadingDate = DateTime.Now;

        _refreshTimer = new System.Timers.Timer(REFRESH_TIMER_DEFAULT_INTERVAL)
        {
            AutoReset = true,
            Enabled = true
        };
        _refreshTimer.Elapsed += RefreshTimer_Elapsed_Async;
        _refreshTimer.Start();
    }

    /// <summary>
    /// Waits run 1 s, 2 s, 4 s and so on up to 1,024 s, because 512 s is still under the cap and
    /// doubles once more; the tick after that resets to 1 s. The timer is stopped during the
    /// refresh so ticks cannot overlap.
    /// </summary>
    private async void RefreshTimer_Elapsed_Async(object sender, ElapsedEventArgs e)
    {
        if (_refreshTimer.Interval < REFRESH_TIMER_MAX_INTERVAL)
        {
            _refreshTimer.Interval *= REFRESH_TIMER_MULTIPLIER;
        }
        else
        {
            _refreshTimer.Interval = REFRESH_TIMER_DEFAULT_INTERVAL;
        }
        _refreshTimer.Stop();
        await RefreshAsync();
        _refreshTimer.Start();
    }

    [RelayCommand]
    public async Task RefreshAsync()
    {
        // Refreshes fully when the last load failed or is older than one hour. Otherwise, within
        // RefreshAsync, only a newly picked date causes a load, so an up-to-date page makes no
        // request until the hour has passed.
        if (_faulted || DateTime.Now.Subtract(_timeUpdated) > new TimeSpan(STALE_READING_HOURS_LIMIT, 0, 0))
        {
            SetMinMaxReadingDates();

            // A day picked and not yet loaded is kept; else the readings go back to today.
            if (_downloadedDate == ReadingDate)
            {
                // Midnight today, so a page left open past midnight moves to the new day's
                // readings.
                ReadingDate = new DateTime(
                    DateTime.Now.Year,
                    DateTime.Now.Month,
                    DateTime.Now.Day,
                    0,
                    0,
                    0);
            }

            await GetReadingsAsync();
        }
        else if (_downloadedDate != ReadingDate)
        {
            await GetReadingsAsync();
        }
    }
    
    private void SetMinMaxReadingDates()
    {
        MinReadingDate = GetMinReadingDate();
        MaxReadingDate = GetMaxReadingDate();
    }

    private static string GetLanguageCode()
    {
        return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
    }

    [RelayCommand]
    public async Task GetReadingsAsync()
    {
        // When offline, only the status message changes; the state fields keep their values.
        if (Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet)
        {
            try
            {
                IsRefreshing = true;
                StatusMessage = AppResources.LabelRefreshing;

                // Speech of the old reading is cancelled before the readings are replaced.
                StopSpeaking();

                string currentLanguageCode = GetLanguageCode();
                ICollection<TextReading> readings = await _textReadingsClient.GetAsync(
                    ReadingDate.Year,
                    ReadingDate.Month,
                    ReadingDate.Day,
                    currentLanguageCode);

                // Copies the returned collection into a new list; an empty result leaves
                // SelectedReading null.
                Readings = [.. readings];
                TextReading firstReading = Readings.FirstOrDefault();
                SelectedReading = firstReading;

                IsRefreshing = false;
                // IsSingleReading is computed from Readings, so its change notification is raised
                // by hand.
                OnPropertyChanged(nameof(IsSingleReading));

                // Set only on success. After an exception, _faulted stays true and the next
                // RefreshAsync tries again.
                _downloadedDate = ReadingDate;
                _faulted = false;
                _timeUpdated = DateTime.Now;
            }
            catch (Exception e)
            {
                Trace.TraceError($"Get reading exception: {e.Message}");
                _faulted = true;
            }
            finally
            {
                IsRefreshing = false;
                StatusMessage = string.Empty;
            }
        }
        else
        {
            StatusMessage = AppResources.LabelNoInternet;
        }
    }
    
    public bool IsSingleReading => Readings?.Count == 1;
    
    public string SelectedReadingPlain => HtmlReadingToPlainTextConverter.Convert(SelectedReading?.HtmlReading);
    
    public HtmlWebViewSource SelectedReadingViewSource => new HtmlWebViewSource {Html = SelectedReading?.HtmlReading};

    [RelayCommand]
    private async Task SpeakAsync()
    {
        try
        {
            StopSpeaking();

            _speechCancellationTokenSource = new CancellationTokenSource();
            // Cancelling through StopSpeaking throws here; the catch below swallows that and any
            // other speech error.
            await TextToSpeech.Default.SpeakAsync(SelectedReadingPlain, cancelToken: _speechCancellationTokenSource.Token);
        }
        catch (Exception)
        {
        }
    }

    [RelayCommand]
    private void StopSpeaking() => _speechCancellationTokenSource?.Cancel();

    [RelayCommand]
    private async Task ShareReadingsAsync()
    {
        Analytics.TrackEvent("ShareReadings");

        if (!string.IsNullOrEmpty(SelectedReadingPlain))
        {
            // The shared text is the reading, a blank line, then the store listing message.
            var shareText = SelectedReadingPlain + Environment.NewLine + Environment.NewLine + 
                StoreService.GetStoreAppListingText(AppResources.ShareAppMessage);
            var shareTextRequest = new ShareTextRequest
            {
                Text = shareText,
                Title = AppResources.TitleApp,
            };

            await Share.Default.RequestAsync(shareTextRequest);
        }
    }
    
    [RelayCommand]
    private async Task OpenReadingsAsync()
    {
        string readingUrl = SelectedReading?.Url;
        if (readingUrl is not null)
        {
            await Browser.Default.OpenAsync(readingUrl);
        }
    }
    
    public static DateTime GetMinReadingDate()
    {
        // Example: at 15:30 the result is the day 180 days earlier at 00:00. GetMaxReadingDate
        // does the same 180 days ahead, and each full refresh resets both limits.
        var minReadingDate = DateTime.Now.Subtract(new TimeSpan(READING_DATE_OFFSET_DAYS, 0, 0, 0));
        return new DateTime(minReadingDate.Year, minReadingDate.Month, minReadingDate.Day, 0, 0, 0);
    }

    public static DateTime GetMaxReadingDate()
    {
        var maxReadingDate = DateTime.Now.Add(new TimeSpan(READING_DATE_OFFSET_DAYS, 0, 0, 0));
        return new DateTime(maxReadingDate.Year, maxReadingDate.Month, maxReadingDate.Day, 0, 0, 0);
    }
}
